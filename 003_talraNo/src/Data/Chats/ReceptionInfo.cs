/*
 * Value-equal record linking a participant id to a delivery status; each
 * IChatMsgUpdate.DeliveryStatus carries one.
 */
using _talraNo.Data.Chats.Messages;

namespace _talraNo.Data.Chats
{
    public record ReceptionInfo(ParticipantId ParticipantId, DeliveryStatus DeliveryStatus);
}
