/*
 * Declares call toast notifications that are shown, updated and removed by id. It has one string
 * stream for each clicked action: text reply, answer, voicemail, decline and body.
 */
namespace _talraNo.Data.Toast;

public interface ICallToastNotificationService
{
    IObservable<string> TextReplyClickedStream { get; }

    IObservable<string> AnswerCallClickedStream { get; }

    IObservable<string> VoicemailClickedStream { get; }

    IObservable<string> DeclineCallClickedStream { get; }

    IObservable<string> BodyClickedStream { get; }

    void ShowNotification(CallNotification message);

    void UpdateNotification(CallNotification message);
    
    void RemoveNotification(string id);
}
