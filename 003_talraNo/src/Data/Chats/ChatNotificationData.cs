using _talraNo.Data.Chats.Messages;

namespace _talraNo.Data.Chats;

public sealed record ChatNotificationData(
	string ProfileGuid,
	ChatNotificationId Id,
	string SenderName,
	Uri Avatar,
	bool IsSystemMessage,
	bool CanOpenChat,
	string? Message,
	DateTimeOffset? Timestamp,
	string? AttachedImageLink,
	string? AttachedImageName);

/// <summary>
/// The explicit settable properties replace the positional ones, so both ids can be changed after
/// construction.
/// </summary>
public record struct ChatNotificationId(ChatId ChatId, ChatMsgId ChatMsgId) {
	public ChatId ChatId { get; set; } = ChatId;
	public ChatMsgId ChatMsgId { get; set; } = ChatMsgId;

	/// <summary>
	/// Tag is built only from the two Value parts, so two notifications with equal chat and message
	/// values always get the same tag.
	/// </summary>
	public readonly string Tag => $"c:{ChatId.Value}-m:{ChatMsgId.Value}";
}
