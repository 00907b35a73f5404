/*
 * Holds one chat message as shown to the user: its identity, time, sender, text, delivery state
 * and per-message flags.
 */
namespace _talraNo.Data.Chats.Messages
{
    /// <summary>
    /// Positional record, so two instances with equal values compare equal; SenderId, SenderName,
    /// Sender, MessageText and EditedAt may be null.
    /// </summary>
    public record MessageInfo(
        ChatMsgId                   MsgId,
        ChatId                      ChatId,

        DateTime                    Time,
        ParticipantId?              SenderId,

        string?                     SenderName,
        Contacts.Contact?           Sender,

        string?                     MessageText,
        DeliveryStatus              DeliveryStatus,

        bool                        IsMine,
        bool                        CanMarkAsRead,
        DateTime?                   EditedAt,
        bool                        IsDeleted,
        bool                        IsForwarded,
        bool                        IsForwardAllowed,
        bool                        IsWhispered
    );
}
