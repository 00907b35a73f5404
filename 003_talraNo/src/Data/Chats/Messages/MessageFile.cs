/*
 * Immutable description of a message attachment, built from a notification-layer ChatFile.
 */
using MyPhone.Notifications;

namespace _talraNo.Data.Chats.Messages;

public record MessageFile(
  string            Name,
  string            Uri,
  bool              HasPreview,
  ulong             Size,
  MessageFileStatus Status,
  MessageFileType   Type)
{
  /// <summary>
  /// Copies fields one to one, converting file state and type into MessageFileStatus and
  /// MessageFileType.
  /// </summary>
  public static MessageFile Create(ChatFile chatFile)
    => new(chatFile.FileName,
      chatFile.FileLink,
      chatFile.HasPreview,
      chatFile.FileSize,
      chatFile.FileState.ToFileStatus(),
      chatFile.Type.ToFileType());
}
