/*
 * Defines the chat message model used by the app. MessageInfo is an immutable record holding a
 * message's sender, text, delivery state and edit, delete, forward and whisper flags. Two
 * subclasses of the Telerik conversational UI messages attach a chat message id and a forward
 * permission, and expose them through ISollavexRadMessage. The enums cover delivery progress,
 * message kinds, file type and status, and file actions.
 */
using Telerik.UI.Xaml.Controls.ConversationalUI;
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Chats.Messages;

/// <summary>
/// SenderId and Sender are nullable while SenderName is not; EditedAt is the only nullable
/// timestamp in the record.
/// </summary>
public record MessageInfo(
    ChatMsgId MsgId,
    ChatId ChatId,
    DateTime Time,
    ParticipantId? SenderId,
    string SenderName,
    Contact? Sender,
    string? MessageText,
    DeliveryStatus DeliveryStatus,
    bool IsMine,
    bool CanMarkAsRead,
    DateTime? EditedAt,
    bool IsDeleted,
    bool IsForwarded,
    bool IsForwardAllowed,
    bool IsWhispered
);

/// <summary>
/// Wraps the Telerik image card with the chat message id and forward flag; when creationDate is
/// omitted, default(DateTime) is passed to the base constructor.
/// </summary>
public class SollavexRadImageCardMessage(ChatMsgId id, bool isForwardAllowed, Author author, DateTime creationDate = default) : ImageCardMessage(author, creationDate), ISollavexRadMessage
{
    public ChatMsgId Id { get; } = id;
    public bool IsForwardAllowed { get; } = isForwardAllowed;
}

/// <summary>
/// Text version of the image bubble. Both implement ISollavexRadMessage, so either can be handled by
/// id and forward flag.
/// </summary>
public class SollavexRadTextMessage(ChatMsgId id, bool isForwardAllowed, Author author, string text, DateTime creationDate = default) : TextMessage(author, text, creationDate), ISollavexRadMessage
{
    public bool IsForwardAllowed { get; } = isForwardAllowed;
    public ChatMsgId Id { get; } = id;
}


/// <summary>
/// MessagesExt.GetDeliveryStatus produces these values; None is used when a recipient's delivery
/// value is not set for serialization.
/// </summary>
public enum DeliveryStatus
{
    None,
    Failed,
    Sent,
    Delivered,
    Read,
}

/// <summary>
/// Numbers are explicit; MessagesExt.ToMessageType maps notification types onto these by name, and
/// IsSystem treats every member except Normal as a system message.
/// </summary>
public enum MessageType
{
    Normal             = 0,
    Closed             = 1,
    Dealt              = 2,
    Reserved           = 3,
    Taken              = 4,
    Transferred        = 5,
    Whisper            = 6,
    Emergency          = 7,
    License            = 8,
    WebMeeting         = 9,
    Blocked            = 10,
    AutoReply          = 11,
    ClosedByProvider   = 12,
    AutoClosed         = 13,
    PersonInDnd        = 14,
    MessageTooLong     = 15,
    GenericError       = 16,
    ParticipantAdded   = 17,
    ParticipantRemoved = 18,
    Muted              = 19,
    CallInitiated      = 20
}

public enum MessageFileType
{
    Unknown,
    Image,
    Audio,
    Video,
}

public enum MessageFileStatus
{
    Uploading,
    Available,
    Deleted
}

public enum ChatFileStatus
{
    LocalPreparingToUpload = 0,
    LocalUploading = 1,
    RemoteUploading = 2,
    Remote = 3,
    Local = 4,
    Downloading = 5,
    Deleted = 6
}

public enum MessageActionType 
{ 
    StartDownloading = 0, 
    CancelDownloading = 1,
    Open = 2
}
