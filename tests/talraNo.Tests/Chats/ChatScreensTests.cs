using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using _talraNo.Data.Chats;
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

    private static ChatMessagesPageVm MessagesPage(ChatHarness chat)
    {
        var net = chat.Net;
        // One UI-like thread for Main: the app's own Main (RxApp's) reaches for WinRT once it times.
        var scheduler = Substitute.For<ISchedulerProvider>();
        scheduler.Main.Returns(new EventLoopScheduler());
        scheduler.Single.Returns(net.Get<ISchedulerProvider>().Single);
        var log = net.Get<ILoggerFactory>();
        var navigation = Substitute.For<INavigationService>();
        var names = Substitute.For<INameFormatService>();
        names.CreateIsFamilyFirstStream(Arg.Any<string>()).Returns(Observable.Return(false));
        names.IsFamilyNameFirstStream.Returns(Observable.Return(false));
        var pictures = Substitute.For<IUserPictureService>();
        pictures.GetForContact(default, default).ReturnsForAnyArgs(Observable.Never<_talraNo.Controls.UserPictureState>());
        pictures.GetForChat(default, default).ReturnsForAnyArgs(Observable.Never<_talraNo.Controls.UserPictureState>());
        var extensions = Substitute.For<IExtensionsService>();
        extensions.GetExtensionStatusStream(default, default(string), default).ReturnsForAnyArgs(Observable.Never<ExtensionStatus>());
        var downloads = Substitute.For<IChatDownloadManager>();
        downloads.GetErrorsStream(default, default).ReturnsForAnyArgs(Observable.Never<Exception>());
        var window = Substitute.For<IAppWindowManager>();
        window.IsActivatedStream.Returns(Observable.Return(true));
        var sources = new ChatMessagesSourceFactory(net.Get<IMyPhoneManager>(), chat.Service, log, downloads, PresenceHarness.Keys, scheduler);
        var selected = new SelectedChatVm(chat.Service, scheduler, log, navigation, net.Get<IProfileRegistry>(), sources);
        selected.Activator.Activate();
        var shared = Substitute.For<ISharedVmStorage>();
        shared.Get<SelectedChatVm>().Returns(selected);
        return new ChatMessagesPageVm(shared, net.Get<IProfileRegistry>(), navigation, chat.Service, names, extensions, scheduler,
            downloads, Substitute.For<IAppLauncher>(), log, PresenceHarness.Keys, net.Get<IMyPhoneManager>(), window, pictures);
    }
}
