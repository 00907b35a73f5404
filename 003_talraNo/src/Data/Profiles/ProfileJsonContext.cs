using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace _talraNo.Data.Profiles
{
    [JsonSerializable(typeof(ImmutableList<RawProfile>), TypeInfoPropertyName = "ProfileList")]
    public partial class ProfileJsonContext : JsonSerializerContext
    {
    }
}
