/*
 * Immutable chat message record holding the text, send and edit times, attachment and
 * per-recipient delivery data.
 */
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats.Messages;

public record Message(
  ChatMsgId   Id,
  ChatId      ChatId,
  string      Text,
  DateTime    Time,
  DateTime?   EditTime,
  bool        IsNew,
  MessageType Type,
  MessageFile File,
  ReadOnlyList<Recipient> Recipients,
  string      Param = null)
{
  /// <summary>
  /// Deletion is inferred, not stored: an edited message whose text is now empty.
  /// </summary>
  public bool IsDeleted => EditTime.HasValue && Text.IsEmpty();
}
