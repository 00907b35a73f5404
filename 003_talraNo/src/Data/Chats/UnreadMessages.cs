/*
 * Holds an unread-message count for one chat, with its archived flag.
 */
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats;

public record UnreadMessages(ChatId ChatId, bool IsArchived, int Count);
