/*
 * Shows, updates and removes incoming-call toast notifications, and turns clicks on them into
 * observable streams. Each toast is tagged with the call id, so the same id later finds it again
 * for updates and removal. The visible text is bound to a data key rather than written into the
 * toast XML, which lets UpdateNotification change it in place. The constructor subscribes to toast
 * activations once. Each click is routed to one subject by the action key it carries, and that
 * subject emits the call id.
 */
using System.Reactive.Subjects;
using Microsoft.Toolkit.Uwp.Notifications;
using _talraNo.Data.Util;
using ToastNotification = Windows.UI.Notifications.ToastNotification;
using ToastNotificationManager = Windows.UI.Notifications.ToastNotificationManager;
using Log = Serilog.Log;
using ILogger = Serilog.ILogger;
using NotificationData = Windows.UI.Notifications.NotificationData;

namespace _talraNo.Data.Toast;

public class CallToastNotificationService : ICallToastNotificationService
{
    private readonly Subject<string> _textReplyClickedSubject = new Subject<string>();
    private readonly Subject<string> _answerCallClickedSubject = new Subject<string>();
    private readonly Subject<string> _voicemailClickedSubject = new Subject<string>();
    private readonly Subject<string> _declineCallClickedSubject = new Subject<string>();
    private readonly Subject<string> _bodyClickedSubject = new Subject<string>();
    
    /// <summary>
    /// Because of nameof, each constant's value is its own name. These values serve as the argument
    /// keys on toasts and buttons.
    /// </summary>
    private const string TEXT_REPLY_ACTION = nameof(TEXT_REPLY_ACTION);
    private const string VOICEMAIL_ACTION = nameof(VOICEMAIL_ACTION);
    private const string DECLINE_ACTION = nameof(DECLINE_ACTION);
    private const string ANSWER_ACTION = nameof(ANSWER_ACTION);
    private const string POPUP_ACTION = nameof(POPUP_ACTION);
    private const string CONTENT_BINDING = nameof(CONTENT_BINDING);
    
    private readonly ILocalizationService _localizationService;
    private readonly ILogger _log;
    public IObservable<string> TextReplyClickedStream => _textReplyClickedSubject;
    public IObservable<string> AnswerCallClickedStream => _answerCallClickedSubject;
    public IObservable<string> VoicemailClickedStream => _voicemailClickedSubject;
    public IObservable<string> DeclineCallClickedStream => _declineCallClickedSubject;
    public IObservable<string> BodyClickedStream => _bodyClickedSubject;
    
    public CallToastNotificationService(ILocalizationService localizationService, ILoggerFactory loggerFactory)
    {
        _localizationService = localizationService;
        _log = loggerFactory.Get<CallToastNotificationService>();
        
        // Registered for the service's lifetime; each activation raises at most one stream.
        ToastNotificationManagerCompat.OnActivated += toastArgs =>
        {
            var args = ToastArguments.Parse(toastArgs.Argument);
            _log.Debug("Notification event - {ToastEventArgs}", args);
            
            // The button keys are checked before POPUP_ACTION because a button click may also
            // carry the toast-wide argument. A click on the body carries only POPUP_ACTION and
            // goes to the body stream.
            if (args.Contains(TEXT_REPLY_ACTION))
            {
                _textReplyClickedSubject.OnNext(args[TEXT_REPLY_ACTION]);
            }
            else if (args.Contains(VOICEMAIL_ACTION))
            {
                _voicemailClickedSubject.OnNext(args[VOICEMAIL_ACTION]);
            }
            else if (args.Contains(DECLINE_ACTION))
            {
                _declineCallClickedSubject.OnNext(args[DECLINE_ACTION]);
            }
            else if (args.Contains(ANSWER_ACTION))
            {
                _answerCallClickedSubject.OnNext(args[ANSWER_ACTION]);
            }
            else if (args.Contains(POPUP_ACTION))
            {
                _bodyClickedSubject.OnNext(args[POPUP_ACTION]);
            }
        };
    }

    public void ShowNotification(CallNotification notification)
    {
        var contentText = $"{_localizationService.GetString("t_IncomingCall/Text")} - {notification.Number}";
        // The toast-wide POPUP_ACTION argument marks clicks on the toast body, and each button
        // adds its own action key with the same call id.
        var builder = new ToastContentBuilder()
            .SetToastScenario(ToastScenario.IncomingCall)
            .AddArgument(POPUP_ACTION, notification.Id)
            .AddVisualChild(new AdaptiveText()
            {
                Text = new BindableString(CONTENT_BINDING)
            })
            .AddButton(new ToastButton()
                .SetContent(_localizationService.GetString("t_VoiceMail/Text"))
                .SetImageUri(new Uri("ms-appx:///Assets/Images/voicemail.png"))
                .AddArgument(VOICEMAIL_ACTION, notification.Id)
            )
            .AddButton(new ToastButton()
                .SetContent(_localizationService.GetString("t_Decline/Text"))
                .SetImageUri(new Uri("ms-appx:///Assets/Images/xmark.png"))
                .AddArgument(DECLINE_ACTION, notification.Id)
            );

        var toastContent = builder
            .AddAppLogoOverride(notification.Avatar ?? ContactUtils.DefaultContactImage, hintCrop: ToastGenericAppLogoCrop.Circle)
            .AddButton(new ToastButton()
                .SetContent(_localizationService.GetString("t_Answer/Text"))
                .SetImageUri(new Uri("ms-appx:///Assets/Images/phone.png"))
                .AddArgument(ANSWER_ACTION, notification.Id)
            )
            .AddAudio(new ToastAudio(){ Loop = true, Silent = true })
            .GetToastContent();

        var toastXml = toastContent.GetXml();
        var toastNotification = new ToastNotification(toastXml)
        {
            Tag = notification.Id,
            Priority = Windows.UI.Notifications.ToastNotificationPriority.High,
            Data = new NotificationData()
        };
        // Fills the bound text in Data, so the title and number can later be replaced without
        // rebuilding the toast.
        toastNotification.Data.Values[CONTENT_BINDING] = GetContentText(notification.Title, notification.Number);
        ToastNotificationManager.CreateToastNotifier().Show(toastNotification);
        _log.Debug("ShowNotification - {Notification}", notification);
    }

    public void UpdateNotification(CallNotification notification)
    {
        // Only the bound text is sent; buttons, avatar and arguments stay as ShowNotification
        // built them.
        var toastData = new NotificationData
        {
            Values = { [CONTENT_BINDING] = GetContentText(notification.Title, notification.Number) }
        };

        // Update the existing notification's content by using tag/group information.
        // This requires that other information match, i.e. the same content XML type or same launch string.
        var result = ToastNotificationManager.CreateToastNotifier().Update(toastData, notification.Id);
        
        // The update result is only logged; when no toast with that tag exists, nothing new is
        // shown.
        _log.Debug("UpdateNotification - result={Result}, {Notification}", result, notification);
    }

    public void RemoveNotification(string id)
    {
        // Removes the toast from the notification history by its tag, which is the call id passed
        // to ShowNotification.
        ToastNotificationManager.History.Remove(id);
        _log.Debug("RemoveNotification {NotificationId}", id);
    }
    
    private string GetContentText(string title, string number)
    {
        var calling = _localizationService.GetString("t_IncomingCall/Text");

        // Two lines: the title, then the localized incoming-call text and the number. For a title
        // of "Office" and number 555, the result is "Office", a line break, then the localized
        // text followed by " - 555".
        return $"{title}\n{calling} - {number}";
    }
}
