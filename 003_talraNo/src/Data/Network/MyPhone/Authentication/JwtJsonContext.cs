#nullable disable

using System.Text.Json.Serialization;

namespace _talraNo.Data.Network.MyPhone.Authentication
{
    [JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull)]
    [JsonSerializable(typeof(JwtPayload))]
    public partial class JwtJsonContext : JsonSerializerContext
    {
    }
}
