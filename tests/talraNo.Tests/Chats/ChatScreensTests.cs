using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Chats.Files;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Chats.UI;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Util;
using _talraNo.Platform;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.Chats;

/// <summary>
/// The chat screens' view models as App.xaml.cs registers them, over ChatHarness's chat with colleague 1001; the
/// navigation, the pictures and the window are doubles.
/// </summary>
public class ChatScreensTests
{
    private static readonly TimeSpan Wait = ChatHarness.Wait;

    private static Task Until(Func<bool> check) =>
        Observable.Interval(TimeSpan.FromMilliseconds(50)).FirstAsync(_ => check()).Timeout(Wait).ToTask();

    [Fact]
    public async Task ChatMenuArchivesMarksDealtWithTakesOverTransfersAndDeletesOnlyWhenConfirmed()
    {
        using var chat = await ChatHarness.Open();
        var net = chat.Net;
        var navigation = Substitute.For<INavigationService>();
        var menu = new ChatFlyoutMenuVm(net.Get<ISchedulerProvider>(), chat.Actions, net.Get<IProfileRegistry>(),
            net.Get<IMyPhoneManager>(), navigation, net.Get<ILoggerFactory>(), net.Get<IAsserts>());
        ChatInfo info = null;
        using var follow = chat.Service.GetChatInfoStream(chat.Profile, chat.Info).Subscribe(i => info = i);
        var id = chat.Info.Id;

        menu.ArchiveChat.Execute(id);
        await Until(() => info?.IsArchived == true);
        menu.UnarchiveChat.Execute(id);
        await Until(() => info?.IsArchived == false);
        menu.DealtWith.Execute(id);
        await Until(() => info?.IsClosed == true);
        menu.TakeOwnership.Execute(id);
        await Until(() => info?.TakenBy != null);

        // The transfer entry opens the transfer page for this chat.
        menu.TransferChat.Execute(chat.Info);
        navigation.Received().NavigateTo("_talraNo.Data.Chats.UI.ChatTransferPage", new ChatTransferArgs(chat.Profile, id), false);

        var confirm = false;
        menu.ItemDeletionInteraction.RegisterHandler(ctx => ctx.SetOutput(new InteractionResult(confirm)));
        var deleted = chat.Service.GetChatDeleteEventStream(chat.Profile).FirstAsync().Timeout(Wait).ToTask();
        await ((ReactiveCommand<ChatId, Unit>)menu.DeleteChat).Execute(id);
        Assert.False(deleted.IsCompleted);
        confirm = true;
        await ((ReactiveCommand<ChatId, Unit>)menu.DeleteChat).Execute(id);
        Assert.Equal(id, await deleted);
    }

    [Fact]
    public async Task OpenChatShowsItsHeaderAndMessagesSendsTextButNotBlanksAndMarksIncomingRead()
    {
        using var chat = await ChatHarness.Open();
        var net = chat.Net;
        var vm = MessagesPage(chat);
        using var active = vm.Activator.Activate();
        vm.SetArguments(chat.Profile, chat.Info.Id);
        await Until(() => vm.HasNumber);
        Assert.Equal("1001", vm.NumberName.Number);

        vm.SetInputText("   ");
        Assert.False(await vm.SendMessage.CanExecute.FirstAsync());
        vm.SetInputText("hi there");
        await vm.SendMessage.Execute(null).DefaultIfEmpty().Timeout(Wait);
        await chat.ColleagueWrites("hello");
        await Until(() => vm.MessagesCache.Count == 2);

        var sent = await chat.Service.GetChatMessages(chat.Profile, chat.Info.Id, new ChatMsgId(0), 10).Timeout(Wait);
        Assert.Equal(["hi there", "hello"], sent.Select(m => m.Text));
        // The colleague's message is marked read once it is shown in the active window.
        await Until(() => !chat.Service.GetChatMessages(chat.Profile, chat.Info.Id, new ChatMsgId(0), 10).Wait()[1].IsNew);
    }

    [Fact]
    public async Task GroupChatParticipantsPageListsTheMembersAndRemovesOne()
    {
        using var chat = await ChatHarness.Open();
        var group = await chat.Service.CreateChatConversation(chat.Profile, [new ChatParty("1001"), new ChatParty("1002")], "Team").Timeout(Wait);
        var d = new Doubles(chat);
        d.Selected.SelectChat(chat.Profile, group.Id, null);
        var page = new ChatParticipantsPageVm(chat.Service, d.Shared, d.Pictures, d.Names, d.Extensions, d.Navigation, d.Scheduler,
            PresenceHarness.Keys, chat.Net.Get<ILoggerFactory>(), Substitute.For<IAsserts>());
        using var active = page.Activator.Activate();
        await Until(() => page.Items.Count == 3);

        var colleague = page.Items.Single(i => i.Number == "1002");
        await ((ReactiveCommand<ChatParticipantItem, Unit>)page.RemoveParticipant).Execute(colleague).DefaultIfEmpty().Timeout(Wait);
        await Until(() => page.Items.Count == 2 && page.Items.All(i => i.Number != "1002"));
    }

    [Fact]
    public async Task ChatListLoadsInPagesAndFollowsNewChangedAndRemovedChats()
    {
        using var chat = await ChatHarness.Open();
        for (var n = 2000; n <= 2030; n++)
            await chat.Service.CreateChatConversation(chat.Profile, new ChatParty(n.ToString())).Timeout(Wait);
        var d = new Doubles(chat);
        var net = chat.Net;
        var app = typeof(IChatService).Assembly;
        var unread = (IChatNotificationsManager)Activator.CreateInstance(app.GetType("_talraNo.Data.Chats.ChatNotificationsManagerImpl")!,
            net.Get<IProfileRegistry>(), net.Get<IMyPhoneManager>(), d.Scheduler, net.Get<ILoggerFactory>());
        var factory = new ChatItemFactory(unread, d.Scheduler, d.Extensions, net.Get<IProfileRegistry>(), d.Names, chat.Service, d.Pictures,
            new ChatMessageTranslatorServiceImpl(PresenceHarness.Keys, net.Get<ILoggerFactory>()), new DraftMessageStorage(net.Get<IAsserts>()));
        var source = new ChatListItemsSource(net.Get<IProfileRegistry>(), net.Get<IMyPhoneManager>(), d.Scheduler, net.Get<ILoggerFactory>(),
            chat.Service, net.Get<IAsserts>(), factory);
        var directories = new SharedChatVm(PresenceHarness.Keys, chat.Service);
        d.Shared.Get<SharedChatVm>().Returns(directories);
        var list = new ChatListPageVm(factory, net.Get<ILoggerFactory>(), PresenceHarness.Keys, source, net.Get<IProfileRegistry>(), chat.Service,
            d.Navigation, d.Scheduler, d.Shared);
        using var active = list.Activator.Activate();
        ChatItem Row(string party) => list.Items.FirstOrDefault(i => i.ChatInfo.Conversation.Party == party);

        // 32 chats: a page of 30, then the rest as the view scrolls on.
        await Until(() => list.Items.Count == 30);
        list.LoadMore.Execute(1.0);
        await Until(() => list.Items.Count == 32);

        // A message in a chat not listed adds it; one in a listed chat changes its row; archived and deleted chats leave.
        var unlisted = await chat.Service.CreateChatConversation(chat.Profile, new ChatParty("3000")).Timeout(Wait);
        await chat.ColleagueWrites("new here", unlisted.Id, "3000");
        await chat.ColleagueWrites("hello");
        await Until(() => Row("3000") != null && Row("1001")?.LastMessage?.Text == "hello");
        await chat.Actions.ArchiveChat(Row("2000").Key, true).Timeout(Wait);
        await chat.Actions.DelteChat(Row("2001").Key).Timeout(Wait);
        await Until(() => list.Items.Count == 31 && Row("2000") == null && Row("2001") == null);
    }

    private static ChatMessagesPageVm MessagesPage(ChatHarness chat)
    {
        var d = new Doubles(chat);
        var net = chat.Net;
        return new ChatMessagesPageVm(d.Shared, net.Get<IProfileRegistry>(), d.Navigation, chat.Service, d.Names, d.Extensions, d.Scheduler,
            d.Downloads, Substitute.For<IAppLauncher>(), net.Get<ILoggerFactory>(), PresenceHarness.Keys, net.Get<IMyPhoneManager>(), d.Window, d.Pictures);
    }

    /// <summary>The open chat's pages' other services, and the SelectedChatVm they share.</summary>
    private sealed class Doubles
    {
        public readonly ISchedulerProvider Scheduler = Substitute.For<ISchedulerProvider>();
        public readonly INavigationService Navigation = Substitute.For<INavigationService>();
        public readonly INameFormatService Names = Substitute.For<INameFormatService>();
        public readonly IUserPictureService Pictures = Substitute.For<IUserPictureService>();
        public readonly IExtensionsService Extensions = Substitute.For<IExtensionsService>();
        public readonly IChatDownloadManager Downloads = Substitute.For<IChatDownloadManager>();
        public readonly IAppWindowManager Window = Substitute.For<IAppWindowManager>();
        public readonly ISharedVmStorage Shared = Substitute.For<ISharedVmStorage>();
        public readonly SelectedChatVm Selected;

        public Doubles(ChatHarness chat)
        {
            var net = chat.Net;
            var log = net.Get<ILoggerFactory>();
            // One UI-like thread for Main: the app's own Main (RxApp's) reaches for WinRT once it times.
            Scheduler.Main.Returns(new EventLoopScheduler());
            Scheduler.Single.Returns(net.Get<ISchedulerProvider>().Single);
            Names.CreateIsFamilyFirstStream(Arg.Any<string>()).Returns(Observable.Return(false));
            Names.IsFamilyNameFirstStream.Returns(Observable.Return(false));
            Pictures.GetForContact(default, default).ReturnsForAnyArgs(Observable.Never<_talraNo.Controls.UserPictureState>());
            Pictures.GetForChat(default, default).ReturnsForAnyArgs(Observable.Never<_talraNo.Controls.UserPictureState>());
            Extensions.GetExtensionStatusStream(default, default(string), default).ReturnsForAnyArgs(Observable.Never<ExtensionStatus>());
            Downloads.GetErrorsStream(default, default).ReturnsForAnyArgs(Observable.Never<Exception>());
            Window.IsActivatedStream.Returns(Observable.Return(true));
            var sources = new ChatMessagesSourceFactory(net.Get<IMyPhoneManager>(), chat.Service, log, Downloads, PresenceHarness.Keys, Scheduler);
            Selected = new SelectedChatVm(chat.Service, Scheduler, log, Navigation, net.Get<IProfileRegistry>(), sources);
            Selected.Activator.Activate();
            Shared.Get<SelectedChatVm>().Returns(Selected);
        }
    }
}
