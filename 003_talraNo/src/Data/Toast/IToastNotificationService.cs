/*
 * Toast notifications: shows, updates and removes call toasts, shows and clears chat toasts, and
 * exposes streams of user clicks and chat actions.
 */
using _talraNo.Data.Chats;

namespace _talraNo.Data.Toast;

public interface IToastNotificationService
{
    /// <summary>
    /// Click streams emit strings, while the chat streams carry typed argument objects.
    /// </summary>
    IObservable<string> TextReplyClickedStream { get; }

    IObservable<string> AnswerCallClickedStream { get; }

    IObservable<string> VoicemailClickedStream { get; }

    IObservable<string> DeclineCallClickedStream { get; }

    IObservable<string> BodyClickedStream { get; }

    IObservable<OpenChatArgs> OpenChatStream { get; }

    IObservable<MarkAsReadArgs> MarkAsReadStream { get; }

    IObservable<ReplyArgs> ReplyStream { get; }

    /// <summary>
    /// isVoicemailEnabled is passed when showing; UpdateNotification takes no such flag.
    /// </summary>
    void ShowNotification(CallNotification notification, bool isVoicemailEnabled);

    void UpdateNotification(CallNotification notification);

    void RemoveNotification(string id);

    void ShowChatNotification(ChatNotification chatNotification);

    Task RemoveNotificationsGroupAsync(ChatId chatId);

    Task RemoveAllNotificationsAsync();
}
