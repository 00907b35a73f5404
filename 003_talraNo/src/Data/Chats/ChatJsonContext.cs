using System.Text.Json.Serialization;

namespace _talraNo.Data.Chats;

/// <summary>
/// Source-generated JSON for the chat types read from the server's user data.
/// </summary>
[JsonSerializable(typeof(IChatProvider.UserDataProvider))]
internal partial class ChatJsonContext : JsonSerializerContext;
