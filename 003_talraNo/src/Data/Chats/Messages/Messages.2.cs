namespace _talraNo.Data.Chats.Messages;

/// <summary>
/// The values follow the order of delivery progress, with Failed placed before Sent.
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
/// Explicit values, so the numbers must keep their meaning; new values belong at the end.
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

/// <summary>
/// The numbers are explicit, so the meaning of stored or sent values stays fixed.
/// </summary>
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
