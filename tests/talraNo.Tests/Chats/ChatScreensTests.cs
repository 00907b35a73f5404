using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Chats.Files;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Chats.UI;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.AppStart;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.Chats;

/// <summary>
/// The chat screens' view models as App.xaml.cs registers them, over ChatHarness's chat with colleague 1001; the
/// navigation, the pictures and the window are doubles. The view models the screens share come from App's storage.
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
    public async Task ChatMenuBlocksAnAnonymousVisitorWhoThenCannotWrite()
    {
        using var chat = await ChatHarness.Open();
        var net = chat.Net;
        using var http = new HttpClient();
        var opened = await http.PostAsync(new Uri(net.Pbx.BaseUrl, "_pbx/chat/anonymous?name=Visitor"), null);
        var id = new ChatId(int.Parse(await opened.Content.ReadAsStringAsync()));
        var visitor = await chat.Service.GetChatInfo(chat.Profile, id).Timeout(Wait);
        ChatInfo info = null;
        using var follow = chat.Service.GetChatInfoStream(chat.Profile, visitor).Subscribe(i => info = i);
        await chat.ColleagueWrites("anyone there?", id, "Visitor");
        var menu = new ChatFlyoutMenuVm(net.Get<ISchedulerProvider>(), chat.Actions, net.Get<IProfileRegistry>(),
            net.Get<IMyPhoneManager>(), Substitute.For<INavigationService>(), net.Get<ILoggerFactory>(), net.Get<IAsserts>());

        // The menu's Block entry (shown for a chat with an anonymous member) passes that member on.
        Assert.True(visitor.IsBlockChatAvailable);
        menu.BlockChat.Execute(visitor.AnonymousParticipant.MemberGid);
        await Until(() => info?.LastMessage?.Type == MessageType.Blocked);
        var again = await http.PostAsync(new Uri(net.Pbx.BaseUrl, $"_pbx/chat/{id.Value}/message?from=Visitor&text=hello"), null);
        Assert.Equal(System.Net.HttpStatusCode.Forbidden, again.StatusCode);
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
        // The colleague's message is marked read once it is shown in the active window; his edit of it shows.
        await Until(() => !chat.Service.GetChatMessages(chat.Profile, chat.Info.Id, new ChatMsgId(0), 10).Wait()[1].IsNew);
        using var http = new HttpClient();
        (await http.PostAsync(new Uri(net.Pbx.BaseUrl, $"_pbx/chat/{chat.Info.Id.Value}/edit?message={sent[1].Id.Value}&text=hello!"), null))
            .EnsureSuccessStatusCode();
        await Until(() => vm.MessagesCache.Lookup(sent[1].Id).Value.MessageText == "hello!");
    }

    [Fact]
    public async Task GroupChatParticipantsPageListsTheMembersAndRemovesOne()
    {
        using var chat = await ChatHarness.Open();
        var group = await chat.Service.CreateChatConversation(chat.Profile, [new ChatParty("1001"), new ChatParty("1002")], "Team").Timeout(Wait);
        var d = new Doubles(chat);
        d.Shared.Get<SelectedChatVm>().SelectChat(chat.Profile, group.Id, null);
        var page = new ChatParticipantsPageVm(chat.Service, d.Shared, d.Pictures, d.Names, d.Extensions, d.Navigation, d.Scheduler,
            PresenceHarness.Keys, chat.Net.Get<ILoggerFactory>(), Substitute.For<IAsserts>());
        using var active = page.Activator.Activate();
        await Until(() => page.Items.Count == 3);

        var colleague = page.Items.Single(i => i.Number == "1002");
        await ((ReactiveCommand<ChatParticipantItem, Unit>)page.RemoveParticipant).Execute(colleague).DefaultIfEmpty().Timeout(Wait);
        await Until(() => page.Items.Count == 2 && page.Items.All(i => i.Number != "1002"));
    }

    [Fact]
    public async Task CreatePageOpensOneToOneChatsAndNamesAGroupWhoseParticipantsPageAddsAColleague()
    {
        using var chat = await ChatHarness.Open(PresenceHarness.Team);
        var d = new Doubles(chat);
        var net = chat.Net;
        // The colleagues as the PBX's lookup finds them (its extensions) and the contact lists show them.
        var lookup = d.App.GetRequiredService<IContactService>();
        ContactListSource Contacts() => new(net.Get<IMyPhoneManager>(), net.Get<IProfileRegistry>(), d.Names, d.Scheduler, lookup,
            net.Get<ILoggerFactory>(), net.Get<IAsserts>());
        var rows = new ContactListItemFactory(d.Names, d.Pictures, lookup, d.Extensions,
            new CommunicationMenuFactory(PresenceHarness.Keys, net.Get<IProfileRegistry>(), chat.Service));
        var wizard = new ChatServiceWizardImpl(chat.Service, net.Get<IProfileRegistry>());
        var create = new ChatCreatePageVm(d.Navigation, d.Scheduler, net.Get<ILoggerFactory>(), PresenceHarness.Keys, wizard, net.Get<IAsserts>(),
            d.Shared, Substitute.For<IGlobalDialogsVm>(), rows, Contacts());
        using var shown = create.Activator.Activate();
        create.SetArgs(new ChatCreatePageArgs(chat.Profile, CreateChatType.ExtToExt));
        await Until(() => create.Items.Count == 5);
        ChatId Opened() => d.Navigation.ReceivedCalls().Select(c => c.GetArguments().ElementAtOrDefault(1)).OfType<ChatMessagesPageArgs>().LastOrDefault()?.ChatId ?? default;
        ContactListItem Row(IEnumerable<ContactListItem> items, string n) => items.Single(i => i.ContactCardArgument.ExtensionInfo.ExtensionWithoutPrefix == n);

        // One colleague: his existing chat opens, or a new one.
        create.NavigateWithSignleContact.Execute(Row(create.Items, "1001").ContactCardArgument);
        await Until(() => Opened() == chat.Info.Id);
        create.NavigateWithSignleContact.Execute(Row(create.Items, "1002").ContactCardArgument);
        await Until(() => Opened() != chat.Info.Id && Opened() != default);
        var single = await chat.Service.GetChatInfo(chat.Profile, Opened()).Timeout(Wait);
        Assert.Equal("1002", single.Conversation.Party);

        // Two colleagues lead to the name page; the named group is made with them and opens.
        Row(create.Items, "1001").IsSelected = true;
        Row(create.Items, "1002").IsSelected = true;
        create.NavigateWithManyContacts.Execute(null);
        await Until(() => d.Navigation.ReceivedCalls().Any(c => c.GetArguments().ElementAtOrDefault(1) is NameChatPageReactiveArgs));
        var name = new NameChatPageVm(rows, d.Scheduler, net.Get<ILoggerFactory>(), wizard, d.Navigation, d.Shared, chat.Service,
            Substitute.For<IGlobalDialogsVm>()) { GroupPublicName = "Team" };
        name.CreateChat.Execute(null);
        await Until(() => Opened() != single.Id);
        var group = await chat.Service.GetChatInfo(chat.Profile, Opened()).Timeout(Wait);
        Assert.Equal("Team", group.PublicName);
        Assert.Equal(["1000", "1001", "1002"], group.ActiveParticipants.Select(p => p.Number).Order());

        // The group's participants page opens the selection without its members; the colleague picked there joins.
        d.Shared.Get<SelectedChatVm>().SelectChat(chat.Profile, group.Id, null);
        var page = new ChatParticipantsPageVm(chat.Service, d.Shared, d.Pictures, d.Names, d.Extensions, d.Navigation, d.Scheduler,
            PresenceHarness.Keys, net.Get<ILoggerFactory>(), Substitute.For<IAsserts>());
        using var members = page.Activator.Activate();
        await Until(() => page.Items.Count == 3);
        page.SelectParticipants.Execute(null);
        await Until(() => d.Navigation.ReceivedCalls().Any(c => c.GetArguments().ElementAtOrDefault(1) is ChatSelectParticipantsArgs));
        var select = new ChatSelectParticipantVm(d.Navigation, d.Scheduler, net.Get<ILoggerFactory>(), chat.Service, rows, Contacts());
        select.SetArgs(d.Navigation.ReceivedCalls().Select(c => c.GetArguments().ElementAtOrDefault(1)).OfType<ChatSelectParticipantsArgs>().Single());
        using var picking = select.Activator.Activate();
        await Until(() => select.Items.Count > 0);
        Row(select.Items, "1005").IsSelected = true;
        select.AcceptChanges.Execute(null);
        await Until(() => page.Items.Count == 4 && page.Items.Any(i => i.Number == "1005"));
    }

    [Fact]
    public async Task ChatListLoadsInPagesAndFollowsNewChangedAndRemovedChats()
    {
        using var chat = await ChatHarness.Open();
        for (var n = 2000; n <= 2030; n++)
            await chat.Service.CreateChatConversation(chat.Profile, new ChatParty(n.ToString())).Timeout(Wait);
        var d = new Doubles(chat);
        var net = chat.Net;
        var (factory, source) = d.ChatList();
        var list = new ChatListPageVm(factory, net.Get<ILoggerFactory>(), PresenceHarness.Keys, source, net.Get<IProfileRegistry>(), chat.Service,
            d.Navigation, d.Scheduler, d.Shared);
        using var active = list.Activator.Activate();
        ChatItem Row(string party) => list.Items.FirstOrDefault(i => i.ChatInfo.Conversation.Party == party);

        // 32 chats: a page of 30, then the rest as the view scrolls on.
        await Until(() => list.Items.Count == 30);
        list.LoadMore.Execute(1.0);
        await Until(() => list.Items.Count == 32);

        // A message in a chat not listed adds it; one in a listed chat changes its row (text, unread count); archived and
        // deleted chats leave.
        var unlisted = await chat.Service.CreateChatConversation(chat.Profile, new ChatParty("3000")).Timeout(Wait);
        await chat.ColleagueWrites("new here", unlisted.Id, "3000");
        await chat.ColleagueWrites("hello");
        await Until(() => Row("3000") != null && Row("1001")?.LastMessage?.Text == "hello" && Row("1001").UnreadCount == 1);
        await chat.Actions.ArchiveChat(Row("2000").Key, true).Timeout(Wait);
        await chat.Actions.DelteChat(Row("2001").Key).Timeout(Wait);
        await Until(() => list.Items.Count == 31 && Row("2000") == null && Row("2001") == null);
    }

    [Fact]
    public async Task SendFileKeepsToTheSizeLimitAndTheAttachmentDownloadsAndOpens()
    {
        using var chat = await ChatHarness.Open("--Pbx:MaxChatAttachmentFileSize=1000");
        var dir = Directory.CreateTempSubdirectory().FullName;
        var launcher = Substitute.For<IAppLauncher>();
        var vm = MessagesPage(chat, ChatFiles(chat, dir), launcher);
        using var active = vm.Activator.Activate();
        vm.SetArguments(chat.Profile, chat.Info.Id);
        string error = null;
        using var errors = vm.ErrorsStream.Subscribe(e => error = e);
        await Until(() => vm.HasNumber);
        string Made(string name, int size)
        {
            var path = Path.Combine(dir, name);
            File.WriteAllBytes(path, new byte[size]);
            return path;
        }
        IChatMessage.File Sent(string name) =>
            vm.MessagesCache.Items.OfType<IChatMessage.File>().FirstOrDefault(f => f.FileInfo.Name == name && f.FileInfo.Size > 0);

        // Over the system parameters' 1000 bytes a file is refused; under them it is uploaded through the message's link.
        await vm.SendFile.Execute(Made("big.zip", 2000));
        await Until(() => error == "t_FileSizeLimit/Text");
        await vm.SendFile.Execute(Made("note.txt", 300));
        await Until(() => Sent("note.txt")?.FileInfo.Size == 300);
        Assert.Equal(1, vm.MessagesCache.Count);

        // The attachment downloads from the server, then opens in its app.
        await vm.PerformActionAsync(new MessageAction(Sent("note.txt"), MessageActionType.StartDownloading));
        await Until(() => Sent("note.txt").FileInfo.Status == ChatFileStatus.Local);
        var local = Sent("note.txt").FileInfo.LocalPath;
        Assert.Equal(300, new System.IO.FileInfo(local).Length);
        await vm.PerformActionAsync(new MessageAction(Sent("note.txt"), MessageActionType.Open));
        await launcher.Received(1).LaunchFileAsync(local);
    }

    [Fact]
    public async Task MessageIsForwardedToAnotherChatFromTheForwardPage()
    {
        using var chat = await ChatHarness.Open();
        var target = await chat.Service.CreateChatConversation(chat.Profile, new ChatParty("1002")).Timeout(Wait);
        var d = new Doubles(chat);
        var net = chat.Net;
        var vm = MessagesPage(chat, navigation: d.Navigation);
        using var active = vm.Activator.Activate();
        vm.SetArguments(chat.Profile, chat.Info.Id);
        await chat.ColleagueWrites("see the plan");
        await Until(() => vm.MessagesCache.Count == 1);

        // The message's forward entry opens the forward page with it.
        vm.ForwardMessage.Execute(vm.MessagesCache.Items.Single().Id);
        var args = (ChatMessagesFrowardPageArgs)d.Navigation.ReceivedCalls().Single(c => c.GetMethodInfo().Name == "NavigateTo").GetArguments()[1];
        var (factory, source) = d.ChatList();
        var contacts = new ContactListSource(net.Get<IMyPhoneManager>(), net.Get<IProfileRegistry>(), d.Names, d.Scheduler,
            Substitute.For<IContactService>(), net.Get<ILoggerFactory>(), net.Get<IAsserts>());
        var forward = new ChatMessagesFrowardPageVm(contacts, source, new ContactListItemFactory(d.Names, d.Pictures, null, d.Extensions, null), factory,
            Substitute.For<IGlobalDialogsVm>(), net.Get<ILoggerFactory>(), d.Scheduler, d.Navigation, chat.Service);
        forward.OnArgs(args);
        using var shown = forward.Activator.Activate();
        await Until(() => forward.ItemsChats.Any(i => i.Key == target.Id));

        forward.ForwardToChat.Execute(target.Id);
        await Until(() => d.Navigation.ReceivedCalls().Any(c => c.GetArguments()[1] is ChatMessagesPageArgs a && a.ChatId == target.Id));
        var moved = await chat.Service.GetChatMessages(chat.Profile, target.Id, new ChatMsgId(0), 10).Timeout(Wait);
        Assert.Equal("see the plan", Assert.Single(moved).Text);
    }

    [Fact]
    public async Task OurTypingIsSentAndTheColleaguesIsShownForAWhile()
    {
        using var chat = await ChatHarness.Open();
        var text = Substitute.For<ILocalizationService>();
        text.GetString(default, default(object[])).ReturnsForAnyArgs(c => $"{c.ArgAt<string>(0)} {string.Join(",", c.ArgAt<object[]>(1))}");
        var vm = MessagesPage(chat, text: text);
        using var active = vm.Activator.Activate();
        vm.SetArguments(chat.Profile, chat.Info.Id);
        await Until(() => vm.HasNumber);
        using var http = new HttpClient();
        var typed = new Uri(chat.Net.Pbx.BaseUrl, $"_pbx/chat/{chat.Info.Id.Value}/typing");

        vm.SetInputText("on my w");
        await Until(() => http.GetStringAsync(typed).Result == "[\"1000\"]");
        (await http.PostAsync(new Uri(typed, "?from=1001"), null)).EnsureSuccessStatusCode();
        await Until(() => vm.TypingIndicatorText == "t_IsTyping/Text 1001");
        await Until(() => vm.TypingIndicatorText == string.Empty);
    }

    [Fact]
    public async Task DraftTypedInOneChatIsKeptWhenSwitchingChatsAndReopening()
    {
        using var chat = await ChatHarness.Open();
        var other = await chat.Service.CreateChatConversation(chat.Profile, new ChatParty("1002")).Timeout(Wait);
        var drafts = new DraftMessageStorage(chat.Net.Get<IAsserts>());
        ChatMessagesPageVm Page(out IDisposable shown)
        {
            var vm = MessagesPage(chat, drafts: drafts);
            // The page's input box: what the view model puts there comes back as the typed text.
            vm.SetInputStream.Subscribe(vm.SetInputText);
            shown = vm.Activator.Activate();
            return vm;
        }
        string input = null;
        var vm = Page(out var active);
        using var box = vm.SetInputStream.Subscribe(t => input = t);
        vm.SetArguments(chat.Profile, chat.Info.Id);
        await Until(() => vm.HasNumber);

        vm.SetInputText("half a sentence");
        vm.SetArguments(chat.Profile, other.Id);
        await Until(() => input == string.Empty);
        vm.SetArguments(chat.Profile, chat.Info.Id);
        await Until(() => input == "half a sentence");

        // Leaving the page keeps the draft too; the chat's page opened again shows it.
        vm.SetInputText("half a sentence, and more");
        active.Dispose();
        var again = Page(out var reopened);
        using (reopened)
        using (again.SetInputStream.Subscribe(t => input = t))
        {
            again.SetArguments(chat.Profile, chat.Info.Id);
            await Until(() => input == "half a sentence, and more");
        }
    }

    private static ChatMessagesPageVm MessagesPage(ChatHarness chat, IChatDownloadManager files = null, IAppLauncher launcher = null,
        INavigationService navigation = null, ILocalizationService text = null, IDraftMessageStorage drafts = null)
    {
        var d = new Doubles(chat, files);
        var net = chat.Net;
        return new ChatMessagesPageVm(d.Shared, net.Get<IProfileRegistry>(), navigation ?? d.Navigation, chat.Service, d.Names, d.Extensions, d.Scheduler,
            d.Downloads, launcher ?? Substitute.For<IAppLauncher>(), net.Get<ILoggerFactory>(), text ?? PresenceHarness.Keys, drafts ?? new DraftMessageStorage(net.Get<IAsserts>()),
            net.Get<IMyPhoneManager>(), d.Window, d.Pictures);
    }

    /// <summary>
    /// ChatDownloadManagerImpl as App registers it, over PathProviderImpl; doubled are the Windows folders (under dir),
    /// the image resizer (GDI+) and the download manager, whose items keep files in WinRT storage. Shrinking an image
    /// is not reached off Windows: its temp file (FileUtils.GetTempFilePath) is WinRT's ApplicationData.
    /// </summary>
    private static IChatDownloadManager ChatFiles(ChatHarness chat, string dir)
    {
        var net = chat.Net;
        var app = typeof(IChatService).Assembly;
        var folders = Substitute.For<ISpecialFolderService>();
        folders.GetPath(default).ReturnsForAnyArgs(OperationResult<string>.Success(dir));
        var platform = DispatchProxy.Create(app.GetType("_talraNo.Platform.IPlatformPathProvider")!, typeof(AppDir));
        var paths = (IPathProvider)Activator.CreateInstance(app.GetType("_talraNo.Data.Network.Downloads.PathProviderImpl")!, platform, folders);
        return (IChatDownloadManager)Activator.CreateInstance(app.GetType("_talraNo.Data.Chats.Files.ChatDownloadManagerImpl")!,
            net.Get<IProfileRegistry>(), chat.Service, new SessionDownloads(net.Get<IMyPhoneManager>(), net.Get<IMyPhoneHttpClient>()),
            net.Get<IMyPhoneManager>(), net.Get<ILoggerFactory>(), paths, Substitute.For<IImageResizer>(), net.Get<ISchedulerProvider>());
    }

    /// <summary>The app's own folder (Windows' local app data), under the temp folder.</summary>
    public class AppDir : DispatchProxy
    {
        protected override object Invoke(MethodInfo method, object[] args) => Task.FromResult(Path.GetTempPath());
    }

    /// <summary>
    /// The download manager without its WinRT storage: a request is fetched at once through the app's MyPhone HTTP
    /// client with the session's id, into its local path (also the recordings' downloads, RecordingsTests).
    /// </summary>
    internal sealed class SessionDownloads(IMyPhoneManager phones, IMyPhoneHttpClient http) : IDownloadManager
    {
        private readonly BehaviorSubject<ReadOnlyList<DownloadRecord>> _records = new(ReadOnlyList<DownloadRecord>.Empty);

        public IObservable<ReadOnlyList<DownloadRecord>> DownloadsStream => _records;
        public IObservable<DownloadRecord> FailedDownloadStream => Observable.Never<DownloadRecord>();

        public int EnqueueDownload(DownloadRequest r)
        {
            var id = _records.Value.Count + 1;
            Directory.CreateDirectory(Path.GetDirectoryName(r.LocalPath)!);
            phones.ConnectedSessionOrNullStream(r.ProfileGuid).WhereNotNull().Take(1)
                .SelectMany(s => http.Download(new Request(s.CreateAbsoluteUri(r.RelativeUrl, r.EndpointType), Request.HttpMethod.Get,
                    Request.NoHeaders, null, false), r.LocalPath, s.AuthData.SessionId, null))
                .LastAsync()
                .Subscribe(_ => Done(DownloadStatus.Finished, null), e => Done(DownloadStatus.Error, e));
            return id;

            void Done(DownloadStatus status, Exception error) => _records.OnNext(ReadOnlyList<DownloadRecord>.Create(
                [.. _records.Value, new DownloadRecord(ReadOnlyList<int>.Create(id), r.ProfileGuid, r.RelativeUrl, r.LocalPath, status, error, r.Tag)]));
        }

        public IObservable<string> GetDownloaded(DownloadRequest downloadRequest) => throw new NotSupportedException();
        public void CancelDownloads(IEnumerable<int> recordIds) => throw new NotSupportedException();
        public IObservable<DownloadProgress> GetProgress(string profileGuid, string relativeUrl) => throw new NotSupportedException();
        public IObservable<string> DownloadAndFetchFilePath(DownloadRequest downloadRequest) => throw new NotSupportedException();
    }

    /// <summary>The open chat's pages' other services, and App's container with them, whose storage makes the view models they share.</summary>
    private sealed class Doubles
    {
        public readonly ISchedulerProvider Scheduler = Substitute.For<ISchedulerProvider>();
        public readonly INavigationService Navigation = Substitute.For<INavigationService>();
        public readonly INameFormatService Names = Substitute.For<INameFormatService>();
        public readonly IUserPictureService Pictures = Substitute.For<IUserPictureService>();
        public readonly IExtensionsService Extensions = Substitute.For<IExtensionsService>();
        public readonly IChatDownloadManager Downloads;
        public readonly IAppWindowManager Window = Substitute.For<IAppWindowManager>();
        public readonly IServiceProvider App;
        public readonly ISharedVmStorage Shared;

        public Doubles(ChatHarness chat, IChatDownloadManager files = null)
        {
            Downloads = files ?? Substitute.For<IChatDownloadManager>();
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
            if (files == null)
                Downloads.GetErrorsStream(default, default).ReturnsForAnyArgs(Observable.Never<Exception>());
            Window.IsActivatedStream.Returns(Observable.Return(true));
            App = AppContainerTests.BuildFromApp(s => s.AddSingleton(chat.Service).AddSingleton(Scheduler).AddSingleton(Navigation).AddSingleton(log)
                .AddSingleton(Downloads).AddSingleton(net.Get<IMyPhoneManager>()).AddSingleton(net.Get<IProfileRegistry>()));
            Shared = App.GetRequiredService<ISharedVmStorage>();
            _chat = chat;
        }

        private readonly ChatHarness _chat;

        /// <summary>The chat list's rows and source, as App registers them.</summary>
        public (ChatItemFactory, ChatListItemsSource) ChatList()
        {
            var net = _chat.Net;
            var unread = (IChatNotificationsManager)Activator.CreateInstance(
                typeof(IChatService).Assembly.GetType("_talraNo.Data.Chats.ChatNotificationsManagerImpl")!,
                net.Get<IProfileRegistry>(), net.Get<IMyPhoneManager>(), Scheduler, net.Get<ILoggerFactory>());
            var factory = new ChatItemFactory(unread, Scheduler, Extensions, net.Get<IProfileRegistry>(), Names, _chat.Service, Pictures,
                new ChatMessageTranslatorServiceImpl(PresenceHarness.Keys, net.Get<ILoggerFactory>()), new DraftMessageStorage(net.Get<IAsserts>()));
            return (factory, new ChatListItemsSource(net.Get<IProfileRegistry>(), net.Get<IMyPhoneManager>(), Scheduler,
                net.Get<ILoggerFactory>(), _chat.Service, net.Get<IAsserts>(), factory));
        }
    }
}
