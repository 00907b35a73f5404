using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.License;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Profiles;
using _talraNo.Data.Profiles.UI;
using _talraNo.Data.Shell;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using talraNo.Tests.AppStart;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Chats;

/// <summary>
/// A chat with colleague 1001, opened over a session signed in to the PBX stand-in (NetworkHarness), its chat service made
/// by hand: what ChatScreensTests builds its view models over. ChatServiceTests below takes the service from App's container.
/// </summary>
internal class ChatHarness : IDisposable
{
    public static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

    public readonly NetworkHarness Net;
    public IChatService Service;
    public IChatServiceActions Actions;
    public string Profile;
    public ChatInfo Info;

    private ChatHarness(string[] pbxSettings) => Net = new(["--Pbx:ChatIsEnabled=true", .. pbxSettings]);

    public static async Task<ChatHarness> Open(params string[] pbxSettings)
    {
        var chat = new ChatHarness(pbxSettings);
        var net = chat.Net;
        await net.Get<ILicenseService>().AcceptLicense();
        chat.Profile = await net.SignIn();
        await net.Connected(chat.Profile);
        var services = net.Get<IServiceProvider>();
        var app = typeof(IChatService).Assembly;
        var sanitizer = ActivatorUtilities.CreateInstance<NumberSanitizerImpl>(services);
        // No avatars repository: provider icons are not shown here.
        chat.Service = (IChatService)Activator.CreateInstance(app.GetType("_talraNo.Data.Chats.ChatServiceImpl")!,
            net.Get<IMyPhoneManager>(), net.Get<ISchedulerProvider>(), sanitizer, null, net.Get<ILoggerFactory>());
        chat.Actions = (IChatServiceActions)ActivatorUtilities.CreateInstance(services, app.GetType("_talraNo.Data.Chats.ChatServiceActionsImpl")!);
        chat.Info = await chat.Service.CreateChatConversation(chat.Profile, new ChatParty("1001")).Timeout(Wait);
        return chat;
    }

    public async Task ColleagueWrites(string text, ChatId? chat = null, string from = "1001")
    {
        using var http = new HttpClient();
        var uri = new Uri(Net.Pbx.BaseUrl, $"_pbx/chat/{(chat ?? Info.Id).Value}/message?from={from}&text={Uri.EscapeDataString(text)}");
        (await http.PostAsync(uri, null)).EnsureSuccessStatusCode();
    }

    public void Dispose() => Net.Dispose();
}

/// <summary>
/// The chat service (ChatServiceImpl, ChatServiceActionsImpl) as App's container makes it (AppContainerTests.BuildFromApp),
/// signed in to the PBX stand-in with chats on as the user does: the EULA accepted, then the login page's LoginPageVm; App's
/// MyPhoneManagerImpl connects the session. Double: navigation (the XAML frame). A colleague (1001) writes through the stand-in.
/// </summary>
public class ChatServiceTests
{
    private static readonly TimeSpan Wait = ChatHarness.Wait;

    /// <summary>The signed-in app and its chat with colleague 1001, opened through App's IChatService.</summary>
    private sealed class Chat : IDisposable
    {
        private readonly PbxStandIn _pbx = new("--Pbx:ChatIsEnabled=true");
        private readonly ServiceProvider _app = AppContainerTests.BuildFromApp(s => s.AddSingleton(Substitute.For<INavigationService>()));
        public IChatService Service => _app.GetRequiredService<IChatService>();
        public IChatServiceActions Actions => _app.GetRequiredService<IChatServiceActions>();
        public string Profile;
        public ChatInfo Info;

        public static async Task<Chat> Open()
        {
            var chat = new Chat();
            try
            {
                await chat._app.GetRequiredService<ILicenseService>().AcceptLicense();
                var login = chat._app.GetRequiredService<LoginPageVm>();
                using (login.Activator.Activate())
                {
                    (login.Host, login.Login, login.Password) = (chat._pbx.Host, PbxStandIn.Username, PbxStandIn.Password);
                    await login.SignIn.CanExecute.FirstAsync(can => can).Timeout(Wait);
                    await login.SignIn.Execute().Timeout(Wait);
                    chat.Profile = (await chat._app.GetRequiredService<IProfileRegistry>().GetActiveProfileStream().FirstAsync(p => p != null).Timeout(Wait)).Guid;
                }
                await chat._app.GetRequiredService<IMyPhoneManager>().ConnectedSessionOrNullStream(chat.Profile).FirstAsync(s => s != null).Timeout(Wait);
                chat.Info = await chat.Service.CreateChatConversation(chat.Profile, new ChatParty("1001")).Timeout(Wait);
                return chat;
            }
            catch
            {
                chat.Dispose();
                throw;
            }
        }

        public async Task ColleagueWrites(string text)
        {
            using var http = new HttpClient();
            var uri = new Uri(_pbx.BaseUrl, $"_pbx/chat/{Info.Id.Value}/message?from=1001&text={Uri.EscapeDataString(text)}");
            (await http.PostAsync(uri, null)).EnsureSuccessStatusCode();
        }

        public void Dispose()
        {
            _app.Dispose();
            _pbx.Dispose();
        }
    }

    [Fact]
    public async Task OpenChatLoadsItsMessagesGetsNewOnesAndMarksThemRead()
    {
        using var chat = await Chat.Open();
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
        using var chat = await Chat.Open();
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
