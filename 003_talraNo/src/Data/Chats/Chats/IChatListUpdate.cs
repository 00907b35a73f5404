/*
 * Chat-list update events as nested records: a loaded page flagged if it is the first, removal by
 * id, one added chat, and a clear.
 */
using System.Collections.Generic;

namespace _talraNo.Data.Chats.Chats;
interface IChatListUpdate
{
    sealed record LoadMoreItemsChatEvent(bool FirstPage, IReadOnlyList<ChatInfo> list) : IChatListUpdate
    { }
    sealed record RemoveChatEvent(ChatId id) : IChatListUpdate
    { }
    sealed record AddChatEvent(ChatInfo Chat) : IChatListUpdate
    { }
    sealed record CleanEvent : IChatListUpdate
    { }
}
