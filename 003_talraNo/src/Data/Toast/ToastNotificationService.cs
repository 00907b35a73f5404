using _talraNo.Activation;
using _talraNo.Data.Chats;
using _talraNo.Data.Util;
using Microsoft.Windows.AppNotifications;
using Microsoft.Windows.AppNotifications.Builder;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ToastNotification = Windows.UI.Notifications.ToastNotification;

namespace _talraNo.Data.Toast;

/// <summary>
/// Builds call and chat notifications and turns their click arguments into event streams; the
/// action key strings must match between the builders and the parsers below.
/// </summary>
public class ToastNotificationService : IToastNotificationService
{
	private const string TEXT_REPLY_ACTION = "TEXT_REPLY_ACTION";
	private const string VOICEMAIL_ACTION = "VOICEMAIL_ACTION";
	private const string DECLINE_ACTION = "DECLINE_ACTION";
	private const string ANSWER_ACTION = "ANSWER_ACTION";
	private const string POPUP_ACTION = "POPUP_ACTION";
	private const string CONTENT_BINDING = "CONTENT_BINDING";
	private const string SUBTITLE_BINDING = "SUBTITLE_BINDING";
	private const string DESCRIPTION_BINDING = "DESCRIPTION_BINDING";
	private const string OPEN_CHAT_ACTION = "OPEN_CHAT_ACTION";
	private const string REPLY_CHAT_ACTION = "REPLY_CHAT_ACTION";
	private const string MARK_AS_READ_CHAT_ACTION = "MARK_AS_READ_CHAT_ACTION";
	private const string CHAT_ID = "CHAT_ID";
	private const string MSG_ID = "MSG_ID";
	private const string REPLY_MSG = "REPLY_MSG";
	private const string PROFILE_GUID = "PROFILE_GUID";

	private readonly ILocalizationService _localizationService;
	private readonly Serilog.ILogger _log;

	public ToastNotificationService(ILocalizationService localizationService, INotificationRegistrationManager notificationRegistrationManager, ILoggerFactory loggerFactory)
	{
		_localizationService = localizationService;
		_log = loggerFactory.Get<ToastNotificationService>();

		// One shared subscription to the activation stream feeds every derived stream, so each
		// event is logged once however many streams are subscribed.
		var notificationObservable = notificationRegistrationManager.NotificationArgsStream
			.Do(args => _log.Debug("Notification event - {ToastEventArgs}", args))
			.Publish()
			.RefCount();

		// Each stream carries the argument value for its key, which for call buttons is the
		// notification id set when the toast was built.
		TextReplyClickedStream = notificationObservable.Extract(TEXT_REPLY_ACTION);
		AnswerCallClickedStream = notificationObservable.Extract(ANSWER_ACTION);
		VoicemailClickedStream = notificationObservable.Extract(VOICEMAIL_ACTION);
		DeclineCallClickedStream = notificationObservable.Extract(DECLINE_ACTION);
		BodyClickedStream = notificationObservable.Extract(POPUP_ACTION);

		OpenChatStream = notificationObservable
			.Select(args =>
			{
				// Only an OPEN_CHAT_ACTION value of 1 opens a chat; the body arguments carry "0"
				// when the chat cannot be opened, so those clicks yield nothing here.
				if (args.Arguments.GetIntArg(OPEN_CHAT_ACTION, out var action) && action == 1 && args.Arguments.GetStrArg(PROFILE_GUID, out var profileGuid) && args.Arguments.GetIntArg(CHAT_ID, out var chatId))
				{
					return new OpenChatArgs(profileGuid, new ChatId(chatId));
				}

				return null;
			})
			.WhereNotNull()
			.Publish()
			.RefCount();

		MarkAsReadStream = notificationObservable
			.Select(args =>
			{
				// Only the key's presence matters, since the button sets MARK_AS_READ_CHAT_ACTION
				// to an empty string; a missing or non-integer id drops the event.
				if (args.Arguments.ContainsKey(MARK_AS_READ_CHAT_ACTION) && args.Arguments.GetStrArg(PROFILE_GUID, out var profileGuid) && args.Arguments.GetIntArg(CHAT_ID, out var chatId) && args.Arguments.GetIntArg(MSG_ID, out var msgId))
				{
					return new MarkAsReadArgs(profileGuid, new ChatId(chatId), new Chats.Messages.ChatMsgId(msgId));
				}

				return null;
			})
			.WhereNotNull()
			.Publish()
			.RefCount();

		ReplyStream = notificationObservable
			.Select(args =>
			{
				// The reply text comes from UserInputs under REPLY_MSG, the text box id, not from
				// the button arguments.
				if (args.Arguments.ContainsKey(REPLY_CHAT_ACTION) && args.Arguments.GetStrArg(PROFILE_GUID, out var profileGuid) && args.Arguments.GetIntArg(CHAT_ID, out var chatId) && args.Arguments.GetIntArg(MSG_ID, out var msgId) && args.UserInputs.GetStrArg(REPLY_MSG, out var message))
				{
					return new ReplyArgs(profileGuid, new ChatId(chatId), new Chats.Messages.ChatMsgId(msgId), message);
				}

				return null;
			})
			.WhereNotNull()
			.Publish()
			.RefCount();
	}

	public IObservable<string> TextReplyClickedStream { get; }
	public IObservable<string> AnswerCallClickedStream { get; }
	public IObservable<string> VoicemailClickedStream { get; }
	public IObservable<string> DeclineCallClickedStream { get; }
	public IObservable<string> BodyClickedStream { get; }
	public IObservable<OpenChatArgs> OpenChatStream { get; }
	public IObservable<MarkAsReadArgs> MarkAsReadStream { get; }
	public IObservable<ReplyArgs> ReplyStream { get; }

	public void ShowNotification(CallNotification notification, bool isVoicemailEnabled)
	{
		// The call toast is built with the App SDK builder only to produce XML; it is then shown
		// through the older toast API, which supports bound data and later in-place updates.
		var appNotification = new AppNotificationBuilder()
			.SetScenario(AppNotificationScenario.IncomingCall)
			.SetTag(notification.Id)
			.AddArgument(POPUP_ACTION, notification.Id)
			.AddText($"{{{CONTENT_BINDING}}}")
			.AddText($"{{{SUBTITLE_BINDING}}}")
			.AddText($"{{{DESCRIPTION_BINDING}}}")
			.AddButtonIf(isVoicemailEnabled, () => new AppNotificationButton(_localizationService.GetString("t_VoiceMail/Text"))
					.SetIcon(new Uri("ms-appx:///Assets/Images/voicemail.png"))
					.AddArgument(VOICEMAIL_ACTION, notification.Id))
			.AddButton(new AppNotificationButton(_localizationService.GetString("t_Decline/Text"))
				.SetIcon(new Uri("ms-appx:///Assets/Images/xmark.png"))
				.AddArgument(DECLINE_ACTION, notification.Id))
			.AddButton(new AppNotificationButton(_localizationService.GetString("t_Answer/Text"))
				.SetIcon(new Uri("ms-appx:///Assets/Images/phone.png"))
				.AddArgument(ANSWER_ACTION, notification.Id))
			.SetAppLogoOverride(notification.Avatar ?? ContactUtils.DefaultContactImage, AppNotificationImageCrop.Circle)
			.MuteAudio()
			.BuildNotification();

		appNotification.ExpiresOnReboot = true;

		var doc = new Windows.Data.Xml.Dom.XmlDocument();
		doc.LoadXml(appNotification.Payload);

		// The Tag must equal notification.Id, because UpdateNotification and RemoveNotification
		// find the toast by that id.
		var notif = new ToastNotification(doc)
		{
			Tag = notification.Id,
			Priority = Windows.UI.Notifications.ToastNotificationPriority.High,
			Data = new() // this is bindable values in the xml payload see {} ones
		};

		// Each key must match a placeholder in the payload, or that line stays as the literal
		// placeholder.
		notif.Data.Values[CONTENT_BINDING] = GetContentText(notification.Title, notification.Number);
		notif.Data.Values[SUBTITLE_BINDING] = notification.SubTitle;
		notif.Data.Values[DESCRIPTION_BINDING] = notification.Description;

		try
		{
			Windows.UI.Notifications.ToastNotificationManager.CreateToastNotifier().Show(notif);
			_log.Debug("ShowNotification - {Notification}", notification);
		}
		catch (Exception ex)
		{
			_log.Error(ex, "ShowNotification - failed, [{Notification}]", notification);
		}
	}

	public void UpdateNotification(CallNotification notification)
	{
		try
		{
			// Update title and subtitle
			var data = new Windows.UI.Notifications.NotificationData();
			data.Values[CONTENT_BINDING] = GetContentText(notification.Title, notification.Number);
			data.Values[SUBTITLE_BINDING] = notification.SubTitle;

			// Update replaces only the values given; the description keeps its earlier value. If
			// no toast has this tag, the result reports failure without throwing.
			var result = Windows.UI.Notifications.ToastNotificationManager.CreateToastNotifier().Update(data, notification.Id);

			_log.Debug("UpdateNotification - result={Result}, {Notification}", result, notification);
		}
		catch (Exception ex)
		{
			_log.Error(ex, "UpdateNotification - failed, [{Notification}]", notification);
		}
	}

	private static readonly AppNotificationTextProperties _oneLineOpt = new() { MaxLines = 1 };
	public void ShowChatNotification(ChatNotification chatNotification)
	{
		// Ids are formatted with the invariant culture so the parsers get plain digits whatever
		// the user's locale.
		var chatId = chatNotification.Id.ChatId.Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
		var chatMsgId = chatNotification.Id.ChatMsgId.Value.ToString(CultureInfo.InvariantCulture.NumberFormat);

		var builder = new AppNotificationBuilder()
			.SetScenario(AppNotificationScenario.Default)
			.SetTag(chatNotification.ProfileGuid)
			.SetGroup(ChatNotifServiceExtensions.GetGroupId(chatNotification.Id.ChatId))

			.AddArgument(OPEN_CHAT_ACTION, chatNotification.CanOpenChat ? "1" : "0")
			.AddArgument(PROFILE_GUID, chatNotification.ProfileGuid)
			.AddArgument(CHAT_ID, chatId)

			.AddText(chatNotification.SenderName, _oneLineOpt)
			.AddText(chatNotification.Message);

		if (chatNotification.Timestamp != null)
		{
			builder.SetTimeStamp(chatNotification.Timestamp.Value);
		}

		// Note: the image display is broken on local development builds.
		// See https://github.com/microsoft/WindowsAppSDK/issues/3813
		if (chatNotification.Avatar != null)
		{
			builder.SetAppLogoOverride(chatNotification.Avatar, AppNotificationImageCrop.Circle);
		}

		// Preview image
		if (chatNotification.ImagePreview != null)
		{
			builder.SetHeroImage(chatNotification.ImagePreview);
		}

		// System messages get no reply box or buttons, so they can raise neither ReplyStream nor
		// MarkAsReadStream.
		if (!chatNotification.IsSystemMessage)
		{
			var replyHint = _localizationService.GetString("t_ChatHint/Text");
			builder
				.AddTextBox(REPLY_MSG, replyHint, "")

				.AddButton(new AppNotificationButton
				{
					Content = _localizationService.GetString("t_Reply/Text"),
					Arguments = new Dictionary<string, string>
					{
						[REPLY_CHAT_ACTION] = "",
						[PROFILE_GUID] = chatNotification.ProfileGuid,
						[CHAT_ID] = chatId,
						[MSG_ID] = chatMsgId
					},
					InputId = REPLY_MSG
				})
				.AddButton(new AppNotificationButton
				{
					Content = _localizationService.GetString("t_ChatMarkAsRead/Text"),
					Arguments = new Dictionary<string, string>
					{
						[MARK_AS_READ_CHAT_ACTION] = "",
						[PROFILE_GUID] = chatNotification.ProfileGuid,
						[CHAT_ID] = chatId,
						[MSG_ID] = chatMsgId
					},
				});
		}

		var notification = builder.BuildNotification();
		notification.ExpiresOnReboot = true;

		try
		{
			if (!AppNotificationManager.IsSupported())
			{
				_log.Error("AppNotificationManager is unsupported");
				return;
			}
			AppNotificationManager.Default.Show(notification);
			// Show sets a non-zero Id when the toast was accepted, so zero is logged as a failure.
			var result = notification.Id != 0;

			_log.Debug("ShowNotification - Success={ShowNotificationResult}, {Notification}", result, notification);
		}
		catch (Exception ex)
		{
			_log.Error(ex, "ShowChatNotification - failed, [{Notification}]", notification);
		}
	}

	public async Task RemoveNotificationsGroupAsync(ChatId chatId)
	{
		await AppNotificationManager.Default.RemoveByGroupAsync(chatId.GetGroupId());
	}

	public async Task RemoveAllNotificationsAsync()
	{
		await AppNotificationManager.Default.RemoveAllAsync();
	}

	public void RemoveNotification(string id)
	{
		try
		{
			Windows.UI.Notifications.ToastNotificationManager.History.Remove(id);
			_log.Debug("RemoveNotification {NotificationId}", id);
		}
		catch (Exception ex)
		{
			_log.Error(ex, "RemoveNotification - failed, [id={NotificationId}]", id);
		}
	}

	private string GetContentText(string title, string number)
	{
		string inCallStr = _localizationService.GetString("t_IncomingCall/Text");

		// Title only gives "Title\nIncoming call"; no title gives "number\nIncoming call"; both
		// give "Title\nIncoming call - number".
		if (!string.IsNullOrEmpty(title) && string.IsNullOrEmpty(number)) return title + "\n" + inCallStr;
		else if (string.IsNullOrEmpty(title)) return number + "\n" + inCallStr;

		return $"{title}\n{inCallStr} - {number}";
	}
}
