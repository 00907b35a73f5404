/*
 * Nested records name the changes a chat list can receive: a loaded page of chats, one removal,
 * one addition, or a full clear.
 */
namespace _talraNo.Data.Chats.Chats;

internal interface IChatListUpdate
{
    public record LoadMoreItemsChatEvent(
        bool FirstPage,
        IReadOnlyList<ChatInfo> list) : IChatListUpdate;

    public record RemoveChatEvent(ChatId id) : IChatListUpdate;

    public record AddChatEvent(ChatInfo Chat) : IChatListUpdate;

    public record CleanEvent() : IChatListUpdate;
}
