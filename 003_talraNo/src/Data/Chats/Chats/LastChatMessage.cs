/*
 * Builds the summary of a chat's latest message, either from an unsent draft or from a Message.
 * Create combines three parts: an icon chosen by message type, a delivery status merged over the
 * non-sender recipients, and translated text. A file attachment then replaces the text with the
 * file name and the icon with one for the file kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FontAwesome6;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats.Chats;

//Structure for last message

public record LastChatMessage(ChatMsgId Id, string Text, DateTime Time, bool ShowStatus, DeliveryStatus DeliveryStatus, EFontAwesomeIcon Icon)
{
    /// <summary>
    /// A draft gets the shared DraftId, its time converted to UTC, no status display and the
    /// default icon.
    /// </summary>
    public LastChatMessage(ChatMsgDraft draft) : this(ChatMsgId.DraftId, draft.Message, draft.Time.UtcDateTime, false, DeliveryStatus.None, default) {}

    public static LastChatMessage Create(Message message, bool isMine, IChatMessageTranslatorService chatMessageTranslatorService)
    {
        // Senders are left out so the status reflects only the other participants; if the sender
        // is the only recipient, the list is empty and the status comes out Read.
        var concatDeliveryStatus = ConcatDeliveryStatus(message.Recipients.Where(recpient => !recpient.IsSender).ToReadOnlyList());
        var icon = MessageTypeIcon(message.Type);
        var lastMsg = new LastChatMessage(message.Id, chatMessageTranslatorService.TranslateMessage(message.Type, message.Text, message.Param),
            message.Time, isMine && icon == default, concatDeliveryStatus, icon);

        if (message.File is { } file)
        {
            // If message contain file, we just show the icon of file-type instead of messageType's icon
            EFontAwesomeIcon fileIcon = file.Type switch
            {
                MessageFileType.Audio => EFontAwesomeIcon.Solid_FileAudio,
                MessageFileType.Image => EFontAwesomeIcon.Solid_FileImage,
                MessageFileType.Video => EFontAwesomeIcon.Solid_FileVideo,
                _ => EFontAwesomeIcon.Solid_File,
            };

            // ShowStatus keeps the value computed from the type icon, so a user's own file message
            // of a plain type still shows its status.
            return lastMsg with { Text = file.Name, Icon = fileIcon };
        }

        return lastMsg;
    }

    /// <summary>
    /// Types not listed map to default, which Create treats as a normal message and so allows the
    /// status to be shown.
    /// </summary>
    static EFontAwesomeIcon MessageTypeIcon(MessageType messageType) =>
        messageType switch
        {
            MessageType.Closed or MessageType.Blocked or MessageType.ClosedByProvider or MessageType.AutoClosed
                or MessageType.PersonInDnd or MessageType.MessageTooLong or MessageType.GenericError =>
                EFontAwesomeIcon.Solid_BanSmoking,
            MessageType.Muted => EFontAwesomeIcon.Solid_BellSlash,
            MessageType.Taken => EFontAwesomeIcon.Solid_PersonWalkingArrowRight,
            MessageType.Dealt => EFontAwesomeIcon.Solid_CircleCheck,
            MessageType.Transferred => EFontAwesomeIcon.Solid_Share,
            MessageType.ParticipantAdded or MessageType.ParticipantRemoved => EFontAwesomeIcon.Solid_Users,
            MessageType.NumberBlocked => EFontAwesomeIcon.Solid_Ban,
            _ => default
        };

    /// <summary>
    /// Order matters: a mix of Read and Delivered returns Delivered. An empty list returns Read,
    /// since All holds for no items.
    /// </summary>
    static DeliveryStatus ConcatDeliveryStatus(IReadOnlyList<Recipient> recipients)
    {
        if (recipients.All(r => r.DeliveryStatus == DeliveryStatus.Read)) return DeliveryStatus.Read;

        if (recipients.All(r => r.DeliveryStatus is DeliveryStatus.Delivered or DeliveryStatus.Read)) return DeliveryStatus.Delivered;

        // Reached only when some recipient is neither Delivered nor Read; one Failed outranks
        // Sent, e.g. Delivered, Failed and Sent gives Failed.
        if (recipients.Any(r => r.DeliveryStatus == DeliveryStatus.Failed)) return DeliveryStatus.Failed;

        if (recipients.Any(r => r.DeliveryStatus == DeliveryStatus.Sent)) return DeliveryStatus.Sent;

        return DeliveryStatus.Sent;
    }
}
