using System.Text.Json.Serialization;

namespace _talraNo.Data.Network.MyPhone.Authentication
{
    [JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true)]
    [JsonSerializable(typeof(SessionResponse))]
    public partial class SessionResponseJsonContext : JsonSerializerContext
    {
    }
}
