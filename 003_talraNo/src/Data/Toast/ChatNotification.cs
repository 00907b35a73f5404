using _talraNo.Data.Chats;

namespace _talraNo.Data.Toast;

public sealed record ChatNotification(
    string ProfileGuid,
    ChatNotificationId Id,
    string SenderName,
    Uri? Avatar,
    string Message,
    bool IsSystemMessage,
    bool CanOpenChat,
    DateTimeOffset? Timestamp,
    string? AttachedImageLink,
    string? AttachedImageName,
    Uri? ImagePreview)
{
    /// <summary>
    /// Avatar and ImagePreview come from the arguments, not the source data; all other fields are
    /// copied unchanged.
    /// </summary>
    public static ChatNotification Create(ChatNotificationData chatNotificationData, Uri? imagePreview, Uri? downloadedAvatar)
    {
        return new ChatNotification(
            ProfileGuid: chatNotificationData.ProfileGuid,
            Id: chatNotificationData.Id,
            SenderName: chatNotificationData.SenderName,
            Avatar: downloadedAvatar,
            Message: chatNotificationData.Message,
            IsSystemMessage: chatNotificationData.IsSystemMessage,
            CanOpenChat: chatNotificationData.CanOpenChat,
            Timestamp: chatNotificationData.Timestamp,
            AttachedImageLink: chatNotificationData.AttachedImageLink,
            AttachedImageName: chatNotificationData.AttachedImageName,
            ImagePreview: imagePreview
        );
    }
}
