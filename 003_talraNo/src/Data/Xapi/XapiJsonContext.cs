using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace _talraNo.Data.Xapi
{
    [JsonSerializable(typeof(XapiValueModel<IEnumerable<XapiCustomPromptModel>>))]
    [JsonSerializable(typeof(XapiValueModel<string>))]
    public partial class XapiJsonContext : JsonSerializerContext
    {
    }
}
