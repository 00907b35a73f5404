using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Activation;
using _talraNo.Data.CallHistory;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Toast;
using _talraNo.Data.Voicemail;
using _talraNo.Platform;
using _talraNo.Telephony;
using Microsoft.Extensions.DependencyInjection;
using talraNo.Tests.Calls;
using Xunit;
using Recorder = talraNo.Tests.Integrations.Harness.Recorder;
using static talraNo.Tests.Calls.CallsHarness;

namespace talraNo.Tests.Integrations;

/// <summary>
/// Jobs 2 and 3 through NotificationManagerImpl as App's container makes it, signed in with calls on stubs/vce
/// (CallsHarness): an incoming call's toast shows and its answer and decline buttons reach the call; unread chats,
/// new voicemails and missed calls of the PBX stand-in set the taskbar badge. The toast service and taskbar (WinRT) are recorded.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class NotificationTests
{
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

    /// <summary>
    /// The stand-in's box holds three new voicemails and its call log twelve missed calls not yet seen (stubs/pbx/Voicemail.cs,
    /// History.cs); colleagues 1001 and 1002 each write in a chat: the badge shows 3 + 12 + 2. Hearing the voicemails, seeing
    /// the missed calls and deleting the chats, through the app's services, cleans it (the app counts unread chats anew on the
    /// PBX's chat pushes, and the stand-in pushes none for a read mark).
    /// </summary>
    [Fact]
    public async Task UnreadChatsNewVoicemailsAndMissedCallsSetTheBadge()
    {
        var taskBar = Recorder.Create<ITaskBarIcon>(out var badge);
        using var h = await Ready(s => s.AddSingleton(taskBar), "--Pbx:ChatIsEnabled=true");
        _ = h.Get<INotificationManager>();
        var (profile, chats) = (h.Profile.Guid, h.Get<IChatService>());
        (string Name, object[] Args) Last() { lock (badge.Calls) return badge.Calls.LastOrDefault(); }

        var opened = new List<ChatInfo>();
        using var http = new HttpClient();
        foreach (var colleague in new[] { "1001", "1002" })
        {
            opened.Add(await Wait(chats.CreateChatConversation(profile, new ChatParty(colleague))));
            (await http.PostAsync(new Uri(h.Pbx.BaseUrl, $"_pbx/chat/{opened[^1].Id.Value}/message?from={colleague}&text=hello"), null)).EnsureSuccessStatusCode();
        }
        SpinWait.SpinUntil(() => Last() is ("SetCount", [17]), Network.SignInTests.Wait);
        Assert.Equal(("SetCount", (object)17), (Last().Name, Last().Args?.FirstOrDefault()));

        foreach (var id in new[] { 1, 2, 3 })
            await Wait(h.Get<IVoicemailService>().MarkAsHeard(profile, id, true));
        await Wait(h.Get<ICallHistoryService>().ResetMissedCallsCounter(profile));
        foreach (var chat in opened)
            await Wait(h.Get<IChatServiceActions>().DelteChat(chat.Id));
        SpinWait.SpinUntil(() => Last().Name == "CleanMessage", Network.SignInTests.Wait);
        Assert.Equal("CleanMessage", Last().Name);
    }
}
