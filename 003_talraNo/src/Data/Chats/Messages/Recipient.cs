/*
 * One message recipient, with its delivery status and whether it sent the message.
 */
namespace _talraNo.Data.Chats.Messages;

public record Recipient(
  ParticipantId  Id,
  DeliveryStatus DeliveryStatus,
  bool           IsSender);
