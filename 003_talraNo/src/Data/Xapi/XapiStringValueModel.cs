/*
 * Carries one string read from a JSON object's "value" field.
 */
using System.Text.Json.Serialization;

namespace _talraNo.Data.Xapi
{
    public sealed class XapiStringValueModel
    {
        [JsonPropertyName("value")] 
        public string value { get; set; } = string.Empty;
    }
}
