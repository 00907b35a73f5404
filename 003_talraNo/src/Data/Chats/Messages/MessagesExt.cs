/*
 * Converts chat types from MyPhone.Notifications into the app's own message enums. Each conversion
 * is an extension method built on a switch expression. GetDeliveryStatus combines a recipient's
 * read flag with its delivery field, and the other conversions map enum values one to one.
 * Unlisted input makes GetDeliveryStatus, ToFileStatus and ToFileType throw ArgumentException,
 * while ToMessageType returns a fallback value. IsSystem then classifies the mapped message type.
 */
using MyPhone.Notifications;
using Telerik.UI.Xaml.Controls.ConversationalUI;
using ChatDeliveryStatus = MyPhone.Notifications.ChatDeliveryStatus;

namespace _talraNo.Data.Chats.Messages;

public static class MessagesExt
{
    /// <summary>
    /// IsRead is checked first, so a read recipient reports Read whatever Delivery holds. When
    /// ShouldSerializeDelivery returns false, Delivery is not consulted and None results. Otherwise
    /// the names shift one step: Undelivered becomes Failed, Waiting becomes Sent, and the
    /// notification Sent becomes Delivered. For example, IsRead false with Delivery Waiting yields
    /// DeliveryStatus.Sent.
    /// </summary>
    public static DeliveryStatus GetDeliveryStatus(this ChatRecipientRef recipientRef) =>
        recipientRef.IsRead
            ? DeliveryStatus.Read
            : !recipientRef.ShouldSerializeDelivery()
                ? DeliveryStatus.None
                : recipientRef.Delivery switch
                {
                    ChatDeliveryStatus.Undelivered => DeliveryStatus.Failed,
                    ChatDeliveryStatus.Waiting => DeliveryStatus.Sent,
                    ChatDeliveryStatus.Sent => DeliveryStatus.Delivered,
                    _ => throw new ArgumentException($"Unknown delivery status `{recipientRef.Delivery}`")
                };

    /// <summary>
    /// Pending maps to Uploading and Active to Available; any state outside the three listed throws
    /// ArgumentException.
    /// </summary>
    public static MessageFileStatus ToFileStatus(this ChatFileState state) =>
        state switch
        {
            ChatFileState.Pending => MessageFileStatus.Uploading,
            ChatFileState.Active => MessageFileStatus.Available,
            ChatFileState.Deleted => MessageFileStatus.Deleted,
            _ => throw new ArgumentException($"Unknown ChatFileState `{state}`")
        };

    /// <summary>
    /// The global:: prefix names the notifications FileType explicitly; its None value becomes
    /// MessageFileType.Unknown.
    /// </summary>
    public static MessageFileType ToFileType(this global::MyPhone.Notifications.FileType type) =>
        type switch
        {
            global::MyPhone.Notifications.FileType.None => MessageFileType.Unknown,
            global::MyPhone.Notifications.FileType.Image => MessageFileType.Image,
            global::MyPhone.Notifications.FileType.Audio => MessageFileType.Audio,
            global::MyPhone.Notifications.FileType.Video => MessageFileType.Video,
            _ => throw new ArgumentException($"Unknown FileType `{type}`")
        };

    public static MessageType ToMessageType(this ChatMessageType type)
    {
        // Members are matched by name, and any value not listed falls to the last arm instead of
        // throwing.
        return type switch
        {
            ChatMessageType.Normal => MessageType.Normal,
            ChatMessageType.Closed => MessageType.Closed,
            ChatMessageType.Dealt => MessageType.Dealt,
            ChatMessageType.Reserved => MessageType.Reserved,
            ChatMessageType.Taken => MessageType.Taken,
            ChatMessageType.Transferred => MessageType.Transferred,
            ChatMessageType.Whisper => MessageType.Whisper,
            ChatMessageType.Emergency => MessageType.Emergency,
            ChatMessageType.License => MessageType.License,
            ChatMessageType.WebMeeting => MessageType.WebMeeting,
            ChatMessageType.Blocked => MessageType.Blocked,
            ChatMessageType.AutoReply => MessageType.AutoReply,
            ChatMessageType.ClosedByProvider => MessageType.ClosedByProvider,
            ChatMessageType.AutoClosed => MessageType.AutoClosed,
            ChatMessageType.PersonInDnd => MessageType.PersonInDnd,
            ChatMessageType.MessageTooLong => MessageType.MessageTooLong,
            ChatMessageType.GenericError => MessageType.GenericError,
            ChatMessageType.ParticipantAdded => MessageType.ParticipantAdded,
            ChatMessageType.ParticipantRemoved => MessageType.ParticipantRemoved,
            ChatMessageType.Muted => MessageType.Muted,
            ChatMessageType.CallInitiated => MessageType.CallInitiated,
            ChatMessageType.NumberBlocked => MessageType.NumberBlocked,
            ChatMessageType.NumberUnblocked => MessageType.NumberUnblocked,
            _ => MessageType.Unknown
        };
    }

    /// <summary>
    /// Only Normal counts as non-system, so Whisper, AutoReply and every other kind are classed as
    /// system messages.
    /// </summary>
    public static bool IsSystem(this MessageType type) => type != MessageType.Normal;
}
