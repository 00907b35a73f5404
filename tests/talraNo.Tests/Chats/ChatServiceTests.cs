using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using talraNo.Tests.AppStart;
using talraNo.Tests.Calls;
using Xunit;

namespace talraNo.Tests.Chats;

/// <summary>
/// A chat with colleague 1001 in the app as its user starts it (CallsHarness): App's own container, signed in on the
/// login page to the PBX stand-in with chats on, the EULA accepted; the chat opened through App's IChatService. The
/// chat services and the screens' view models come from that container. The UI scheduler is one event loop from the
/// app's start, and the window is active (BuildFromApp's double of the main window). A colleague writes through the stand-in.
/// </summary>
internal sealed class ChatHarness : IDisposable
{
    public static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

    public readonly CallsHarness App;
    public readonly ChatInfo Info;
    /// <summary>The UI thread (ISchedulerProvider.Main), where the screens' lists are bound.</summary>
    public readonly IScheduler Main;

    private ChatHarness(CallsHarness app, ChatInfo info, IScheduler main) => (App, Info, Main) = (app, info, main);

    public IChatService Service => App.Get<IChatService>();
    public IChatServiceActions Actions => App.Get<IChatServiceActions>();
    public string Profile => App.Profile.Guid;
    public T Get<T>() => App.Get<T>();

    public static Task<ChatHarness> Open(params string[] pbxSettings) => Open(null, pbxSettings);

    /// <param name="doubles">The test's own Windows doubles, added to App's container.</param>
    public static async Task<ChatHarness> Open(Action<IServiceCollection> doubles, params string[] pbxSettings)
    {
        // One UI thread, as the dispatcher (left running: the app's timers may still post to it after the test).
        var main = new EventLoopScheduler();
        void Windows(IServiceCollection s)
        {
            AppContainerTests.Double<ISchedulerProvider>(s).Main.Returns(main);
            AppContainerTests.Double<IAppWindowManager>(s).IsActivatedStream.Returns(Observable.Return(true));
            doubles?.Invoke(s);
        }
        var app = await CallsHarness.Ready(Windows, ["--Pbx:ChatIsEnabled=true", .. pbxSettings]);
        try
        {
            var info = await app.Get<IChatService>().CreateChatConversation(app.Profile.Guid, new ChatParty("1001")).Timeout(Wait);
            // What the screens do with the navigation is what the tests look at, not the sign-in's.
            app.Navigation.ClearReceivedCalls();
            return new ChatHarness(app, info, main);
        }
        catch
        {
            app.Dispose();
            throw;
        }
    }

    public async Task ColleagueWrites(string text, ChatId? chat = null, string from = "1001")
    {
        using var http = new HttpClient();
        var uri = new Uri(App.Pbx.BaseUrl, $"_pbx/chat/{(chat ?? Info.Id).Value}/message?from={from}&text={Uri.EscapeDataString(text)}");
        (await http.PostAsync(uri, null)).EnsureSuccessStatusCode();
    }

    public void Dispose() => App.Dispose();
}

/// <summary>
/// The chat service (ChatServiceImpl, ChatServiceActionsImpl) as App's container makes it, signed in on the login page to
/// the PBX stand-in with chats on, the EULA accepted (ChatHarness over CallsHarness; App's MyPhoneManagerImpl connects the
/// session). A colleague (1001) writes through the stand-in.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class ChatServiceTests
{
    private static readonly TimeSpan Wait = ChatHarness.Wait;

    [Fact]
    public async Task OpenChatLoadsItsMessagesGetsNewOnesAndMarksThemRead()
    {
        using var chat = await ChatHarness.Open();
        var incoming = chat.Service.GetNewMessagesStream(chat.Profile, chat.Info.Id).FirstAsync().Timeout(Wait).ToTask();
        await Task.Delay(200);

        await chat.ColleagueWrites("hello");
        Assert.Equal("hello", Assert.Single(await incoming).Text);
        await chat.Service.SendTextMessage(chat.Profile, chat.Info.Id, "hi there").Timeout(Wait);

        var page = await chat.Service.GetChatMessages(chat.Profile, chat.Info.Id, new ChatMsgId(0), 10).Timeout(Wait);
        Assert.Equal(["hello", "hi there"], page.Select(m => m.Text));
        Assert.True(page[0].IsNew);
        await chat.Service.MarkAsRead(chat.Profile, chat.Info.Id, [page[0].Id]).Timeout(Wait);
        page = await chat.Service.GetChatMessages(chat.Profile, chat.Info.Id, new ChatMsgId(0), 10).Timeout(Wait);
        Assert.False(page[0].IsNew);
    }

    [Fact]
    public async Task ChatFollowsPushedMessagesAndChangesAndIsRemovedOnDelete()
    {
        using var chat = await ChatHarness.Open();
        var states = new List<ChatInfo>();
        using var follow = chat.Service.GetChatInfoStream(chat.Profile, chat.Info).Subscribe(states.Add);
        var deleted = chat.Service.GetChatDeleteEventStream(chat.Profile).FirstAsync().Timeout(Wait).ToTask();
        await Task.Delay(200);

        await chat.ColleagueWrites("are you there?");
        await chat.Actions.ArchiveChat(chat.Info.Id, true).Timeout(Wait);
        await Observable.Interval(TimeSpan.FromMilliseconds(50)).FirstAsync(_ => states.Count >= 3).Timeout(Wait);
        Assert.Equal("are you there?", states[^1].LastMessage.Text);
        Assert.True(states[^1].IsArchived);

        await chat.Actions.DelteChat(chat.Info.Id).Timeout(Wait);
        Assert.Equal(chat.Info.Id, await deleted);
    }
}
