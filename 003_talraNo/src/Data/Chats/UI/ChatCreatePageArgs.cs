/*
 * Immutable record pairing a profile GUID string with a chat-creation type, compared by value.
 */
namespace _talraNo.Data.Chats.UI;

public record ChatCreatePageArgs(string ProfileGuid, CreateChatType CreateChatType);
