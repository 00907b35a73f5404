using System.Text.Json.Serialization;

namespace _talraNo.Data.Xapi
{
    /// <summary>
    /// The xapi's answer envelope: the payload stands under the lowercase JSON "value" field.
    /// </summary>
    public sealed class XapiValueModel<T>
    {
        [JsonPropertyName("value")]
        public T Value { get; set; }
    }
}
