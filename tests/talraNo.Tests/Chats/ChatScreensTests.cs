using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Chats.UI;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Calls;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.Chats;

/// <summary>
/// The chat screens' view models as App's container makes them, in the app signed in on the login page to the PBX
/// stand-in with chats on (ChatHarness over CallsHarness), over its chat with colleague 1001. Doubled: CallsHarness's
/// (the navigation, the XAML frame, among them), BuildFromApp's main window (active) and UI scheduler (one event loop),
/// and where a test needs them the Windows folders, file launcher, image resizer and download storage, and the text resources.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class ChatScreensTests
{
    private static readonly TimeSpan Wait = ChatHarness.Wait;

    /// <summary>Checks every 50 ms, on the task pool or on the scheduler given (the UI thread, where a list is bound).</summary>
    private static Task Until(Func<bool> check, IScheduler on = null) =>
        Observable.Interval(TimeSpan.FromMilliseconds(50), on ?? DefaultScheduler.Instance).FirstAsync(_ => check()).Timeout(Wait).ToTask();

    [Fact]
    public async Task ChatMenuArchivesMarksDealtWithTakesOverTransfersAndDeletesOnlyWhenConfirmed()
    {
        using var chat = await ChatHarness.Open();
        var navigation = chat.App.Navigation;
        var menu = chat.Get<ChatFlyoutMenuVm>();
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
        using var http = new HttpClient();
        var opened = await http.PostAsync(new Uri(chat.App.Pbx.BaseUrl, "_pbx/chat/anonymous?name=Visitor"), null);
        var id = new ChatId(int.Parse(await opened.Content.ReadAsStringAsync()));
        var visitor = await chat.Service.GetChatInfo(chat.Profile, id).Timeout(Wait);
        ChatInfo info = null;
        using var follow = chat.Service.GetChatInfoStream(chat.Profile, visitor).Subscribe(i => info = i);
        await chat.ColleagueWrites("anyone there?", id, "Visitor");
        var menu = chat.Get<ChatFlyoutMenuVm>();

        // The menu's Block entry (shown for a chat with an anonymous member) passes that member on.
        Assert.True(visitor.IsBlockChatAvailable);
        menu.BlockChat.Execute(visitor.AnonymousParticipant.MemberGid);
        await Until(() => info?.LastMessage?.Type == MessageType.Blocked);
        var again = await http.PostAsync(new Uri(chat.App.Pbx.BaseUrl, $"_pbx/chat/{id.Value}/message?from=Visitor&text=hello"), null);
        Assert.Equal(System.Net.HttpStatusCode.Forbidden, again.StatusCode);
    }

    [Fact]
    public async Task ChatMenuBlockEndsAfterOneRequestSoItsEntryIsFreeAgain()
    {
        using var chat = await ChatHarness.Open();
        using var http = new HttpClient();
        var opened = await http.PostAsync(new Uri(chat.App.Pbx.BaseUrl, "_pbx/chat/anonymous?name=Visitor"), null);
        var visitor = await chat.Service.GetChatInfo(chat.Profile, new ChatId(int.Parse(await opened.Content.ReadAsStringAsync()))).Timeout(Wait);
        var block = (ReactiveCommand<string, Unit>)chat.Get<ChatFlyoutMenuVm>().BlockChat;

        // The menu entry (MenuFlyoutItem.Command) is disabled while the command runs.
        await block.Execute(visitor.AnonymousParticipant.MemberGid).Timeout(Wait);
        Assert.True(await block.CanExecute.FirstAsync());
    }

    [Fact]
    public async Task OpenChatShowsItsHeaderAndMessagesSendsTextButNotBlanksAndMarksIncomingRead()
    {
        using var chat = await ChatHarness.Open();
        var vm = chat.Get<ChatMessagesPageVm>();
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
        (await http.PostAsync(new Uri(chat.App.Pbx.BaseUrl, $"_pbx/chat/{chat.Info.Id.Value}/edit?message={sent[1].Id.Value}&text=hello!"), null))
            .EnsureSuccessStatusCode();
        await Until(() => vm.MessagesCache.Lookup(sent[1].Id).Value.MessageText == "hello!");
    }

    [Fact]
    public async Task MessagesSourceLoadsTheOlderPageOnLoadMore()
    {
        using var chat = await ChatHarness.Open();
        for (var n = 1; n <= 101; n++)
            await chat.ColleagueWrites($"message {n}");
        using var source = chat.Get<ChatMessagesSourceFactory>().Create(chat.Profile, chat.Info.Id, chat.Service.GetChatInfoStream(chat.Profile, chat.Info));

        // A page of the newest 100, then the page before them.
        source.LoadMore();
        await Until(() => source.Messages.Count == 100);
        source.LoadMore();
        await Until(() => source.Messages.Items.Any(m => m.MessageText == "message 1"));
    }

    [Fact]
    public async Task GroupChatParticipantsPageListsTheMembersAndRemovesOne()
    {
        using var chat = await ChatHarness.Open();
        var group = await chat.Service.CreateChatConversation(chat.Profile, [new ChatParty("1001"), new ChatParty("1002")], "Team").Timeout(Wait);
        chat.Get<ISharedVmStorage>().Get<SelectedChatVm>().SelectChat(chat.Profile, group.Id, null);
        var page = chat.Get<ChatParticipantsPageVm>();
        using var active = page.Activator.Activate();
        await Until(() => page.Items.Count == 3, chat.Main);

        var colleague = page.Items.Single(i => i.Number == "1002");
        await ((ReactiveCommand<ChatParticipantItem, Unit>)page.RemoveParticipant).Execute(colleague).DefaultIfEmpty().Timeout(Wait);
        await Until(() => page.Items.Count == 2 && page.Items.All(i => i.Number != "1002"), chat.Main);
    }

    [Fact]
    public async Task CreatePageOpensOneToOneChatsAndNamesAGroupWhoseParticipantsPageAddsAColleague()
    {
        using var chat = await ChatHarness.Open(PresenceHarness.Team);
        var navigation = chat.App.Navigation;
        // The create page lists the colleagues as the PBX's lookup finds them (its extensions) and the contact lists show them.
        var create = chat.Get<ChatCreatePageVm>();
        using var shown = create.Activator.Activate();
        create.SetArgs(new ChatCreatePageArgs(chat.Profile, CreateChatType.ExtToExt));
        await Until(() => create.Items.Count == 5);
        ChatId Opened() => navigation.ReceivedCalls().Select(c => c.GetArguments().ElementAtOrDefault(1)).OfType<ChatMessagesPageArgs>().LastOrDefault()?.ChatId ?? default;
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
        await Until(() => navigation.ReceivedCalls().Any(c => c.GetArguments().ElementAtOrDefault(1) is NameChatPageReactiveArgs));
        var name = chat.Get<NameChatPageVm>();
        name.GroupPublicName = "Team";
        name.CreateChat.Execute(null);
        await Until(() => Opened() != single.Id);
        var group = await chat.Service.GetChatInfo(chat.Profile, Opened()).Timeout(Wait);
        Assert.Equal("Team", group.PublicName);
        Assert.Equal(new[] { chat.App.Extension, "1001", "1002" }.Order(), group.ActiveParticipants.Select(p => p.Number).Order());

        // The group's participants page opens the selection without its members; the colleague picked there joins.
        chat.Get<ISharedVmStorage>().Get<SelectedChatVm>().SelectChat(chat.Profile, group.Id, null);
        var page = chat.Get<ChatParticipantsPageVm>();
        using var members = page.Activator.Activate();
        await Until(() => page.Items.Count == 3, chat.Main);
        page.SelectParticipants.Execute(null);
        await Until(() => navigation.ReceivedCalls().Any(c => c.GetArguments().ElementAtOrDefault(1) is ChatSelectParticipantsArgs));
        var select = chat.Get<ChatSelectParticipantVm>();
        select.SetArgs(navigation.ReceivedCalls().Select(c => c.GetArguments().ElementAtOrDefault(1)).OfType<ChatSelectParticipantsArgs>().Single());
        using var picking = select.Activator.Activate();
        await Until(() => select.Items.Count > 0);
        Row(select.Items, "1005").IsSelected = true;
        select.AcceptChanges.Execute(null);
        await Until(() => page.Items.Count == 4 && page.Items.Any(i => i.Number == "1005"), chat.Main);
    }

    [Fact]
    public async Task ChatListLoadsInPagesAndFollowsNewChangedAndRemovedChats()
    {
        using var chat = await ChatHarness.Open();
        for (var n = 2000; n <= 2030; n++)
            await chat.Service.CreateChatConversation(chat.Profile, new ChatParty(n.ToString())).Timeout(Wait);
        var list = chat.Get<ChatListPageVm>();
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
        await Until(() => Row("3000") != null && Row("1001")?.LastMessage?.Text == "hello" && Row("1001").UnreadCount == 1, chat.Main);
        await chat.Actions.ArchiveChat(Row("2000").Key, true).Timeout(Wait);
        await chat.Actions.DelteChat(Row("2001").Key).Timeout(Wait);
        await Until(() => list.Items.Count == 31 && Row("2000") == null && Row("2001") == null, chat.Main);
    }

    [Fact]
    public async Task SendFileKeepsToTheSizeLimitAndTheAttachmentDownloadsAndOpens()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        var launcher = Substitute.For<IAppLauncher>();
        using var chat = await ChatHarness.Open(s => ChatFiles(s.AddSingleton(launcher), dir), "--Pbx:MaxChatAttachmentFileSize=1000");
        var vm = chat.Get<ChatMessagesPageVm>();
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
        var navigation = chat.App.Navigation;
        var vm = chat.Get<ChatMessagesPageVm>();
        using var active = vm.Activator.Activate();
        vm.SetArguments(chat.Profile, chat.Info.Id);
        await chat.ColleagueWrites("see the plan");
        await Until(() => vm.MessagesCache.Count == 1);

        // The message's forward entry opens the forward page with it.
        vm.ForwardMessage.Execute(vm.MessagesCache.Items.Single().Id);
        var args = (ChatMessagesFrowardPageArgs)navigation.ReceivedCalls().Single(c => c.GetMethodInfo().Name == "NavigateTo").GetArguments()[1];
        var forward = chat.Get<ChatMessagesFrowardPageVm>();
        forward.OnArgs(args);
        using var shown = forward.Activator.Activate();
        await Until(() => forward.ItemsChats.Any(i => i.Key == target.Id), chat.Main);

        forward.ForwardToChat.Execute(target.Id);
        await Until(() => navigation.ReceivedCalls().Any(c => c.GetArguments()[1] is ChatMessagesPageArgs a && a.ChatId == target.Id));
        var moved = await chat.Service.GetChatMessages(chat.Profile, target.Id, new ChatMsgId(0), 10).Timeout(Wait);
        Assert.Equal("see the plan", Assert.Single(moved).Text);
    }

    [Fact]
    public async Task TransferPageListsTheColleaguesOnTheUiThreadAlsoAfterTheSessionIsDropped()
    {
        using var chat = await ChatHarness.Open(PresenceHarness.Team);
        var page = chat.Get<ChatTransferPageVm>();
        var ui = await Observable.Start(() => Environment.CurrentManagedThreadId, chat.Main);
        var threads = new System.Collections.Concurrent.ConcurrentQueue<int>();
        ((System.Collections.Specialized.INotifyCollectionChanged)page.Items).CollectionChanged += (_, _) => threads.Enqueue(Environment.CurrentManagedThreadId);
        page.SetArgs(new ChatTransferArgs(chat.Profile, chat.Info.Id));
        using var shown = page.Activator.Activate();
        await Until(() => page.Items.Count > 0, chat.Main);

        // The page's list (ItemsView.ItemsSource) changes only on the UI thread: also when the lost session's colleagues
        // leave it and the new session's come in.
        var before = threads.Count;
        await chat.App.Pbx.DropSessionsAsync();
        await Until(() => threads.Count > before + 1 && page.Items.Count > 0, chat.Main);
        Assert.All(threads, t => Assert.Equal(ui, t));
    }

    [Fact]
    public async Task OurTypingIsSentAndTheColleaguesIsShownForAWhile()
    {
        var text = Substitute.For<ILocalizationService>();
        text.GetString(default, default(object[])).ReturnsForAnyArgs(c => $"{c.ArgAt<string>(0)} {string.Join(",", c.ArgAt<object[]>(1))}");
        using var chat = await ChatHarness.Open(s => s.AddSingleton(text));
        var vm = chat.Get<ChatMessagesPageVm>();
        using var active = vm.Activator.Activate();
        vm.SetArguments(chat.Profile, chat.Info.Id);
        await Until(() => vm.HasNumber);
        using var http = new HttpClient();
        var typed = new Uri(chat.App.Pbx.BaseUrl, $"_pbx/chat/{chat.Info.Id.Value}/typing");

        vm.SetInputText("on my w");
        await Until(() => http.GetStringAsync(typed).Result == $"[\"{chat.App.Extension}\"]");
        (await http.PostAsync(new Uri(typed, "?from=1001"), null)).EnsureSuccessStatusCode();
        await Until(() => vm.TypingIndicatorText == "t_IsTyping/Text 1001");
        await Until(() => vm.TypingIndicatorText == string.Empty);
    }

    [Fact]
    public async Task DraftTypedInOneChatIsKeptWhenSwitchingChatsAndReopening()
    {
        using var chat = await ChatHarness.Open();
        var other = await chat.Service.CreateChatConversation(chat.Profile, new ChatParty("1002")).Timeout(Wait);
        // App's navigation tells the shared view models' storage each page it shows, and App.Windows.cs associates the
        // selected chat with the chat's pages (XAML pages, built only on Windows: stand-ins here); the navigation is doubled,
        // so the test tells the storage as it would.
        chat.Get<ISharedVmStorage>().AssociateVm<SelectedChatVm>().With<MessagesPage>();
        var pages = chat.Get<ISharedViewModelContext>();
        ChatMessagesPageVm Page(out IDisposable shown)
        {
            pages.OnNavigateToView(new MessagesPage());
            var vm = chat.Get<ChatMessagesPageVm>();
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

        // Leaving the page (for the chat list, which drops the selected chat) keeps the draft too; the chat's page opened again shows it.
        vm.SetInputText("half a sentence, and more");
        active.Dispose();
        pages.OnNavigateToView(new ListPage());
        var again = Page(out var reopened);
        using (reopened)
        using (again.SetInputStream.Subscribe(t => input = t))
        {
            again.SetArguments(chat.Profile, chat.Info.Id);
            await Until(() => input == "half a sentence, and more");
        }
    }

    // Stand-ins for ChatMessagesPage and ChatListPage.
    private sealed class MessagesPage : IActivatableView;
    private sealed class ListPage : IActivatableView;

    /// <summary>
    /// The Windows parts under App's ChatDownloadManagerImpl and PathProviderImpl: the Windows folders (under dir), the
    /// app's folder, the image resizer (GDI+) and the download manager, whose items keep files in WinRT storage. Shrinking
    /// an image is not reached off Windows: its temp file (FileUtils.GetTempFilePath) is WinRT's ApplicationData.
    /// </summary>
    private static void ChatFiles(IServiceCollection s, string dir)
    {
        var folders = Substitute.For<ISpecialFolderService>();
        folders.GetPath(default).ReturnsForAnyArgs(OperationResult<string>.Success(dir));
        var platform = typeof(IChatService).Assembly.GetType("_talraNo.Platform.IPlatformPathProvider")!;
        s.AddSingleton(folders).AddSingleton(platform, DispatchProxy.Create(platform, typeof(AppDir)))
            .AddSingleton(Substitute.For<IImageResizer>())
            .AddSingleton<IDownloadManager>(sp => new SessionDownloads(sp.GetRequiredService<IMyPhoneManager>(), sp.GetRequiredService<IMyPhoneHttpClient>()));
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
}
