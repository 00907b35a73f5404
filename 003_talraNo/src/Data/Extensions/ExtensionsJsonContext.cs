using System.Text.Json.Serialization.Metadata;

namespace _talraNo.Data.Extensions;

[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::_talraNo.Data.Extensions.GroupFilterId))]
public partial class ExtensionsJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext
{
}
