/*
 * Enumerates the kinds of chat conversation that can be created.
 */
namespace _talraNo.Data.Chats;

public enum CreateChatType
{
    ExtToExt,
    GroupChat,
    Provider
}
