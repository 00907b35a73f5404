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
using _talraNo.Telephony;
using DynamicData;
using Microsoft.Extensions.DependencyInjection;
using talraNo.Tests.Calls;
using Xunit;
using Recorder = talraNo.Tests.Integrations.Harness.Recorder;
using static talraNo.Tests.Calls.CallsHarness;

namespace talraNo.Tests.Integrations;

/// <summary>
/// Jobs 2 and 3 through NotificationManagerImpl: as App registers it, signed in with calls on stubs/vce
/// (CallsHarness), an incoming call's toast shows and its answer and decline buttons reach the call; unread chats,
/// new voicemails and missed calls set the taskbar badge. The toast service and taskbar (WinRT) are recorded.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class NotificationTests
{
    internal static readonly Profile Me = new("g", "Me", "201", "", "", ReadOnlyList<string>.Empty, ReadOnlyList<string>.Empty, "", 0,
        ReadOnlyList<string>.Empty, default, ReadOnlyList<string>.Empty, ReadOnlyList<string>.Empty, true, "", "");

    [Fact]
    public async Task IncomingCallShowsAToastWhoseButtonsAnswerAndDeclineIt()
    {
        Subject<string> answer = new(), decline = new();
        var toasts = Recorder.Create<ICallToastNotificationService>(out var shown, ("get_AnswerCallClickedStream", answer),
            ("get_DeclineCallClickedStream", decline), ("get_VoicemailClickedStream", Observable.Never<string>()),
            ("get_BodyClickedStream", Observable.Never<string>()), ("get_TextReplyClickedStream", Observable.Never<string>()));
        using var h = await Ready(s => s.AddSingleton(toasts));
        _ = h.Get<INotificationManager>();
        async Task<ICall> Toasted(string number)
        {
            vce_stub_IncomingCall(h.Extension, number, "");
            Assert.True(SpinWait.SpinUntil(() => Toasts(shown, "ShowNotification").Any(n => ((CallNotification)n).Number == number), Network.SignInTests.Wait));
            return (await h.Calls(c => c.Count == 1)).Single();
        }

        var first = await Toasted("310");
        Assert.Equal(first.Id, ((CallNotification)Toasts(shown, "ShowNotification").Single()).Id);
        answer.OnNext(first.Id);
        await State(first, s => s.Status == CallStatus.Active);
        Assert.True(SpinWait.SpinUntil(() => Toasts(shown, "RemoveNotification").Contains(first.Id), Network.SignInTests.Wait));
        first.Disconnect(CommandSource.Softphone);
        await h.Calls(c => c.IsEmpty);

        var second = await Toasted("311");
        decline.OnNext(second.Id);
        await h.Calls(c => c.IsEmpty);
    }

    private static List<object> Toasts(Recorder toasts, string name)
    {
        lock (toasts.Calls)
            return toasts.Calls.Where(c => c.Name == name).Select(c => c.Args[0]).ToList();
    }

    [Fact]
    public void UnreadChatsNewVoicemailsAndMissedCallsSetTheBadge()
    {
        BehaviorSubject<int> unreadChats = new(0), missedCalls = new(0);
        var voicemails = new SourceCache<VoicemailRecord, int>(v => v.Id);
        _ = new NotificationManagerImpl(Quiet<ICallToastNotificationService>(), new SchedulerProviderImpl(), Quiet<IDialerModel>(), new SerilogFactory(),
            Recorder.Create<ICallHistoryService>(out _, ("GetMissedCallsCounterStream", missedCalls)),
            Recorder.Create<IProfileRegistry>(out _, ("GetActiveProfileStream", Observable.Return(Me))),
            Recorder.Create<IVoicemailService>(out _, ("CreateVMailRecordStream", voicemails.Connect())),
            Recorder.Create<IChatNotificationsManager>(out _, ("get_UnreadConversationsCounterStream", unreadChats)),
            Recorder.Create<ITaskBarIcon>(out var badge));

        unreadChats.OnNext(2);
        voicemails.AddOrUpdate([Voicemail(1, true), Voicemail(2, false)]);
        missedCalls.OnNext(3);
        SpinWait.SpinUntil(() => badge.Calls.Count > 0 && badge.Calls[^1].Name == "SetCount", Network.SignInTests.Wait);
        Assert.Equal(("SetCount", 6), (badge.Calls[^1].Name, (int)badge.Calls[^1].Args[0]));

        unreadChats.OnNext(0);
        voicemails.Clear();
        missedCalls.OnNext(0);
        SpinWait.SpinUntil(() => badge.Calls[^1].Name == "CleanMessage", Network.SignInTests.Wait);
        Assert.Equal("CleanMessage", badge.Calls[^1].Name);
    }

    private static T Quiet<T>() => System.Reflection.DispatchProxy.Create<T, Harness.Quiet>();

    private static VoicemailRecord Voicemail(int id, bool isNew) =>
        new("g", id, "", [], "", null, DateTime.Now, TimeSpan.Zero, isNew, "", "", null, null);
}
