/*
 * Pairs a chat message with the kind of action applied to it.
 */
namespace _talraNo.Data.Chats.Messages;

public record MessageAction(
  IChatMessage      ChatMessage,
  MessageActionType ActionType);
