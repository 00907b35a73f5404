using System;
using System.Threading.Tasks;
using _talraNo.Data.Chats;

namespace _talraNo.Data.Toast
{
    /// <summary>
    /// Each stream emits a notification id when its action is clicked.
    /// </summary>
    public interface IToastNotificationService
    {
        IObservable<string> TextReplyClickedStream { get; }
        IObservable<string> AnswerCallClickedStream { get; }
        IObservable<string> VoicemailClickedStream { get; }
        IObservable<string> DeclineCallClickedStream { get; }
        IObservable<string> BodyClickedStream { get; }

        IObservable<OpenChatArgs> OpenChatStream { get; }
        IObservable<MarkAsReadArgs> MarkAsReadStream { get; }
        IObservable<ReplyArgs> ReplyStream { get; }

        /// <summary>
        /// The voicemail flag is passed in with each notification shown.
        /// </summary>
        void ShowNotification(CallNotification notification, bool isVoicemailEnabled);
        void UpdateNotification(CallNotification notification);

        void RemoveNotification(string id);

        void ShowChatNotification(ChatNotification chatNotification);
        /// <summary>
        /// Removes every notification for one chat.
        /// </summary>
        Task RemoveNotificationsGroupAsync(ChatId chatId);

        Task RemoveAllNotificationsAsync();
    }
}
