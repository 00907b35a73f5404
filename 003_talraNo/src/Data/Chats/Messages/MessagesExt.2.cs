/*
 * Converts chat protocol values into the app's own message enums, each through a switch expression
 * that throws ArgumentException on any value it does not list. Delivery status comes from a
 * recipient reference by checking read state first, then whether a delivery value is present, then
 * the delivery code. IsSystem then sorts the resulting message types into normal and system ones.
 */
using System.Diagnostics.CodeAnalysis;
using MyPhone.Notifications;

namespace _talraNo.Data.Chats.Messages
{
    public static class MessagesExt
    {
        /// <summary>
        /// Order matters: a read recipient yields Read whatever its Delivery says, and a recipient
        /// whose ShouldSerializeDelivery returns false yields None before Delivery is looked at.
        /// Example: IsRead false, ShouldSerializeDelivery true, Delivery CDSNotDelivered gives Sent
        /// rather than Delivered.
        /// </summary>
        public static DeliveryStatus GetDeliveryStatus(this ChatRecipientRef recipientRef) => recipientRef switch
        {
            { IsRead: true }                                => DeliveryStatus.Read,
            _ when !recipientRef.ShouldSerializeDelivery()  => DeliveryStatus.None,
            { Delivery: ChatDeliveryStatus.CDSFailed }      => DeliveryStatus.Failed,
            { Delivery: ChatDeliveryStatus.CDSNotDelivered }=> DeliveryStatus.Sent,
            { Delivery: ChatDeliveryStatus.CDSDelivered }   => DeliveryStatus.Delivered,
            _ => throw new ArgumentException($"Unknown delivery status `{recipientRef.Delivery}`"),
        };
        
        /// <summary>
        /// A file in CFUploading maps to Uploading; any state beyond the three listed throws
        /// instead of falling back to a default.
        /// </summary>
        public static MessageFileStatus ToFileStatus(this ChatFileState state) => state switch
        {
            ChatFileState.CFUploading   => MessageFileStatus.Uploading,
            ChatFileState.CFAvailable   => MessageFileStatus.Available,
            ChatFileState.CFDeleted     => MessageFileStatus.Deleted,
            _ => throw new ArgumentException($"Unknown ChatFileState `{state}`"),
        };
        
        /// <summary>
        /// FTUknown maps to Unknown, so only values outside the four listed throw.
        /// </summary>
        public static MessageFileType ToFileType(this FileType type) => type switch
        {
            FileType.FTUknown   => MessageFileType.Unknown,
            FileType.FTImage    => MessageFileType.Image,
            FileType.FTAudio    => MessageFileType.Audio,
            FileType.FTVideo    => MessageFileType.Video,
            _ => throw new ArgumentException($"Unknown FileType `{type}`"),
        };

        /// <summary>
        /// One-to-one mapping; a ChatMessageType value with no case here makes the conversion
        /// throw.
        /// </summary>
        public static MessageType ToMessageType(this ChatMessageType type) => type switch
        {
            ChatMessageType.CMTNormal             => MessageType.Normal,
            ChatMessageType.CMTClosed             => MessageType.Closed,
            ChatMessageType.CMTDealt              => MessageType.Dealt,
            ChatMessageType.CMTReserved           => MessageType.Reserved,
            ChatMessageType.CMTTaken              => MessageType.Taken,
            ChatMessageType.CMTTransferred        => MessageType.Transferred,
            ChatMessageType.CMTWhisper            => MessageType.Whisper,
            ChatMessageType.CMTEmergency          => MessageType.Emergency,
            ChatMessageType.CMTLicense            => MessageType.License,
            ChatMessageType.CMTWebMeeting         => MessageType.WebMeeting,
            ChatMessageType.CMTBlocked            => MessageType.Blocked,
            ChatMessageType.CMTAutoReply          => MessageType.AutoReply,
            ChatMessageType.CMTClosedByProvider   => MessageType.ClosedByProvider,
            ChatMessageType.CMTAutoClosed         => MessageType.AutoClosed,
            ChatMessageType.CMTPersonInDnd        => MessageType.PersonInDnd,
            ChatMessageType.CMTMessageTooLong     => MessageType.MessageTooLong,
            ChatMessageType.CMTGenericError       => MessageType.GenericError,
            ChatMessageType.CMTParticipantAdded   => MessageType.ParticipantAdded,
            ChatMessageType.CMTParticipantRemoved => MessageType.ParticipantRemoved,
            ChatMessageType.CMTMuted              => MessageType.Muted,
            ChatMessageType.CMTCallInitiated      => MessageType.CallInitiated,
            _ => throw new ArgumentException($"Unknown ChatMessageType `{type}`"),
        };
        
        
        /// <summary>
        /// Every type except Normal counts as system, including Whisper, Emergency and
        /// CallInitiated.
        /// </summary>
        public static bool IsSystem(this MessageType type) => type != MessageType.Normal;
    }
}
