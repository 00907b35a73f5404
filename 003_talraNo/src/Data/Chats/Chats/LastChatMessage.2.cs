/*
 * Builds the one-line preview of a chat's latest message. Create starts from the message's own id,
 * text and time, picks an icon from its type, and folds the statuses of every recipient except the
 * sender into one delivery status. An attached file then replaces the text with the file name and
 * the icon with one for the file's kind. The status mark is shown only for the user's own messages
 * whose type has no icon.
 */
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Util;
using FontAwesome6;
using System.Linq;

namespace _talraNo.Data.Chats.Chats;

public record LastChatMessage(
    ChatMsgId Id,
    string Text,
    DateTime Time,
    bool ShowStatus,
    DeliveryStatus DeliveryStatus,
    EFontAwesomeIcon Icon
)
{
    /// <summary>
    /// isMine affects only ShowStatus; the delivery status is computed for every message.
    /// </summary>
    public static LastChatMessage Create(Message message, bool isMine)
    {
        var deliveryStatus = ConcatDeliveryStatus(
            message.Recipients
                .Where(recpient => !recpient.IsSender)
                .ToReadOnlyList()
            );

        var icon = MessageTypeIcon(message.Type);
        // ShowStatus is false whenever the type maps to an icon, so a Muted message of the user's
        // own shows the microphone-slash icon and no status.
        var currentMessage = new LastChatMessage(
            message.Id,
            message.Text,
            message.Time,
            isMine && icon == default,
            deliveryStatus,
            icon);

        // A file overrides both Text and Icon, even when the type already chose an icon, but
        // ShowStatus keeps the value set above from the type icon.
        if (message.File is { } file)
        {
            return currentMessage with
            {
                Text = file.Name,
                Icon = file.Type switch
                {
                    MessageFileType.Audio => EFontAwesomeIcon.Solid_Microphone,
                    MessageFileType.Image => EFontAwesomeIcon.Solid_Image,
                    MessageFileType.Video => EFontAwesomeIcon.Solid_Video,
                    _ => EFontAwesomeIcon.Solid_FileLines
                }
            };
        }
        return currentMessage;
    }

    /// <summary>
    /// Types not listed give default, which Create treats as no icon.
    /// </summary>
    private static EFontAwesomeIcon MessageTypeIcon(MessageType messageType) =>
        messageType switch
        {
            MessageType.Closed or
            MessageType.Blocked or
            MessageType.ClosedByProvider or
            MessageType.AutoClosed or
            MessageType.PersonInDnd or
            MessageType.MessageTooLong or
            MessageType.GenericError => EFontAwesomeIcon.Solid_TriangleExclamation,

            MessageType.Muted => EFontAwesomeIcon.Solid_MicrophoneSlash,
            MessageType.Taken => EFontAwesomeIcon.Solid_Lock,
            MessageType.Dealt => EFontAwesomeIcon.Regular_HandshakeAngle,
            MessageType.Transferred => EFontAwesomeIcon.Solid_RightLeft,
            MessageType.ParticipantAdded or
            MessageType.ParticipantRemoved => EFontAwesomeIcon.Solid_Users,
            _ => default
        };

    private static DeliveryStatus ConcatDeliveryStatus(
        IReadOnlyList<Recipient> recipients)
    {
        // When there are no non-sender recipients, All is true for an empty list, so the result is
        // Read.
        if (recipients.All(r => r.DeliveryStatus is DeliveryStatus.Read))
            return DeliveryStatus.Read;

        // Delivered applies when every recipient has at least Delivered; a mix of Read and
        // Delivered counts as Delivered.
        if (recipients.All(r => r.DeliveryStatus is DeliveryStatus.Delivered or DeliveryStatus.Read))
            return DeliveryStatus.Delivered;

        // Any Failed recipient fails both All checks above, so it wins here: Read plus Failed
        // gives Failed, and so does Sent plus Failed.
        if (recipients.Any(r => r.DeliveryStatus is DeliveryStatus.Failed))
            return DeliveryStatus.Failed;

        if (recipients.Any(r => r.DeliveryStatus is DeliveryStatus.Sent))
            return DeliveryStatus.Sent;

        // Every other mix also ends as Sent.
        return DeliveryStatus.Sent;
    }
}
