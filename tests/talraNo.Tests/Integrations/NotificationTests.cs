using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Activation;
using _talraNo.Data.CallHistory;
using _talraNo.Data.Chats;
using _talraNo.Data.Dialer;
using _talraNo.Data.Profiles;
using _talraNo.Data.Toast;
using _talraNo.Data.Util;
using _talraNo.Data.Voicemail;
using _talraNo.Platform;
using DynamicData;
using Xunit;
using Recorder = talraNo.Tests.Integrations.Harness.Recorder;

namespace talraNo.Tests.Integrations;

/// <summary>
/// Jobs 2 and 3 through NotificationManagerImpl as App registers it: the incoming call's toast and its
/// answer/decline/divert buttons reach IDialerModel; unread chats, new voicemails and missed calls set
/// the taskbar badge. The toast service and taskbar (WinRT) are recorded.
/// </summary>
public class NotificationTests
{
    internal static readonly Profile Me = new("g", "Me", "201", "", "", ReadOnlyList<string>.Empty, ReadOnlyList<string>.Empty, "", 0,
        ReadOnlyList<string>.Empty, default, ReadOnlyList<string>.Empty, ReadOnlyList<string>.Empty, true, "", "");

    private readonly BehaviorSubject<IEnumerable<CallItem>> _calls = new([]);
    private readonly Subject<string> _answer = new(), _decline = new(), _voicemail = new();
    private readonly BehaviorSubject<int> _unreadChats = new(0), _missedCalls = new(0);
    private readonly SourceCache<VoicemailRecord, int> _voicemails = new(v => v.Id);
    private readonly Recorder _dialer, _toasts, _badge;

    public NotificationTests()
    {
        var dialer = Recorder.Create<IDialerModel>(out _dialer, ("get_CallsItemsStream", _calls));
        var toasts = Recorder.Create<ICallToastNotificationService>(out _toasts, ("get_AnswerCallClickedStream", _answer),
            ("get_DeclineCallClickedStream", _decline), ("get_VoicemailClickedStream", _voicemail),
            ("get_BodyClickedStream", Observable.Never<string>()), ("get_TextReplyClickedStream", Observable.Never<string>()));
        _ = new NotificationManagerImpl(toasts, new SchedulerProviderImpl(), dialer, new SerilogFactory(),
            Recorder.Create<ICallHistoryService>(out _, ("GetMissedCallsCounterStream", _missedCalls)),
            Recorder.Create<IProfileRegistry>(out _, ("GetActiveProfileStream", Observable.Return(Me))),
            Recorder.Create<IVoicemailService>(out _, ("CreateVMailRecordStream", _voicemails.Connect())),
            Recorder.Create<IChatNotificationsManager>(out _, ("get_UnreadConversationsCounterStream", _unreadChats)),
            Recorder.Create<ITaskBarIcon>(out _badge));
    }

    private static CallItem Ringing(string id, bool resolved = true) => new(id, "300", "Carol", "Carol Smith", "", "CS", "", resolved,
        null, null, false, false, false, "", null, "", true, true, false, false, false, DateTime.Now, null, null, false);

    private static VoicemailRecord Voicemail(int id, bool isNew) =>
        new("g", id, "", [], "", null, DateTime.Now, TimeSpan.Zero, isNew, "", "", null, null);

    [Fact]
    public void IncomingCallShowsAToastWhoseButtonsReachTheDialer()
    {
        _calls.OnNext([Ringing("c1"), Ringing("c2", resolved: false)]);
        _answer.OnNext("c1");
        _decline.OnNext("c2");
        _voicemail.OnNext("c3");
        _calls.OnNext([]);

        Assert.Equal([("ShowNotification", new CallNotification("c1", "Carol Smith", null, "300")), ("RemoveNotification", "c1")],
            _toasts.Calls.Where(c => !c.Name.StartsWith("get_")).Select(c => (c.Name, c.Args[0])));
        Assert.Equal([("AnswerCall", "c1"), ("DeclineCall", "c2"), ("DivertCall", "c3")],
            _dialer.Calls.Where(c => !c.Name.StartsWith("get_")).Select(c => (c.Name, c.Args[0])));
    }

    [Fact]
    public void UnreadChatsNewVoicemailsAndMissedCallsSetTheBadge()
    {
        _unreadChats.OnNext(2);
        _voicemails.AddOrUpdate([Voicemail(1, true), Voicemail(2, false)]);
        _missedCalls.OnNext(3);
        SpinWait.SpinUntil(() => _badge.Calls.Count > 0 && _badge.Calls[^1].Name == "SetCount", Network.SignInTests.Wait);
        Assert.Equal(("SetCount", 6), (_badge.Calls[^1].Name, (int)_badge.Calls[^1].Args[0]));

        _unreadChats.OnNext(0);
        _voicemails.Clear();
        _missedCalls.OnNext(0);
        SpinWait.SpinUntil(() => _badge.Calls[^1].Name == "CleanMessage", Network.SignInTests.Wait);
        Assert.Equal("CleanMessage", _badge.Calls[^1].Name);
    }
}
