namespace _talraNo.Data.Chats.Messages;

/// <summary>
/// Defines the various backend system tags and types for chat messages.
/// </summary>
public enum MessageType
{
    Normal = 0,
    Closed = 1,
    Dealt = 2,
    Reserved = 3,
    Taken = 4,
    Transferred = 5,
    Whisper = 6,
    Emergency = 7,
    License = 8,
    WebMeeting = 9,
    Blocked = 10,
    AutoReply = 11,
    ClosedByProvider = 12,
    AutoClosed = 13,
    PersonInDnd = 14,
    MessageTooLong = 15,
    GenericError = 16,
    ParticipantAdded = 17,
    ParticipantRemoved = 18,
    Muted = 19,
    CallInitiated = 20,
    NumberBlocked = 21,
    NumberUnblocked = 22,
    /// <summary>
    /// Unknown is 23, not 0: default(MessageType) is Normal, so an unset value reads as a normal
    /// message.
    /// </summary>
    Unknown = 23,
}
