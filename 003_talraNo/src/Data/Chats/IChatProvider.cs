using Destructurama.Attributed;

namespace _talraNo.Data.Chats;

/// <summary>
/// Represents a provider of chat services.
/// </summary>
public interface IChatProvider
{
    /// <summary>
    /// Creates a new instance of a chat provider based on the specified provider and user data.
    /// </summary>
    /// <param name="provider">The chat provider indicator.</param>
    /// <param name="userData">The user data containing information about the chat provider.</param>
    /// <returns>A new instance of a chat provider.</returns>
    public static IChatProvider Create(string provider, string userData)
    {
        // An empty provider returns before the user data is parsed, so bad JSON cannot fail here.
        if (string.IsNullOrEmpty(provider))
            return DefaultChatProvider.Instance;
        // Null or empty user data, a missing provider_id, or JSON null all give an empty id.
        // Malformed JSON makes the deserializer throw.
        var id = string.IsNullOrEmpty(userData)
            ? string.Empty
            : System.Text.Json.JsonSerializer.Deserialize<UserDataProvider>(userData, ChatJsonContext.Default.UserDataProvider)?.ProviderId ?? string.Empty;
        // For example, "100.abc" gives ExternalNumber "100" and Type "abc". Empty segments are
        // kept, so "." still yields two parts.
        var providers = provider.Split(".");
        switch (providers.Length)
        {
            case 2:
                var extNum = providers[0];
                var type = providers[1];
                return new TrunkChatProvider(id, type, extNum);
            // This guard must stay above the plain case 1, because a pattern switch takes the
            // first matching case. The match is exact and case-sensitive, and the literal equals
            // AnonymousId.
            case 1 when "webrtc" == provider:
                return new AnonymousChatProvider(provider);
            case 1:
                return new BridgeChatProvider(provider);
            // Three or more dot-separated parts fall back to the default provider.
            default:
                return DefaultChatProvider.Instance;
        }
    }

    /// <summary>
    /// A record representing a default chat provider.
    /// </summary>
    public sealed record DefaultChatProvider : IChatProvider
    {
        /// <summary>
        /// Represents the default chat provider instance.
        /// </summary>
        public static readonly DefaultChatProvider Instance = new();
    }

    /// <summary>
    /// A record representing a bridge chat provider.
    /// </summary>
    public sealed record BridgeChatProvider(string Bridge) : IChatProvider;

    /// <summary>
    /// A record representing an anonymous chat provider.
    /// </summary>
    public sealed record AnonymousChatProvider(string Type) : IChatProvider
    {
        /// <summary>
        /// Identifier used to represent anonymous users.
        /// </summary>
        public const string AnonymousId = "webrtc";

        /// <summary>
        /// Static, so every anonymous provider shares one Uri instance.
        /// </summary>
        private static readonly Uri _providerIconPath = new("ms-appx:///Assets/Images/comments-solid.svg");

        /// <summary>
        /// Gets the provider icon path in the application assets.
        /// </summary>
        public Uri ProviderIconPath { get; } = _providerIconPath;
    }

    /// <summary>
    /// A record representing a trunk chat provider.
    /// </summary>
    /// <param name="Id">The ID of the chat provider.</param>
    /// <param name="Type">The type of the chat provider.</param>
    /// <param name="ExternalNumber">The external number of the chat provider.</param>
    public sealed record TrunkChatProvider(string Id, string Type, string ExternalNumber) : IChatProvider
    {
        /// <summary>
        /// Returns the provider icon path based on fqdn and Type.
        /// </summary>
        public Uri ProviderIconPath(string fqdn) => new($"{fqdn}/MyPhone/providericon?encodedProvider={Type}&type=0");
    }


    /// <summary>
    /// Represents the provider information held in a chat's user data.
    /// </summary>
    /// <param name="ProviderId">The ID of the user provider.</param>
    public sealed record UserDataProvider([property: System.Text.Json.Serialization.JsonPropertyName("provider_id")] string ProviderId);
}
