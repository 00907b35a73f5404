/*
 * Backs a chat conversation page: SetArguments hands a profile and chat to an owned
 * SelectedChatVm, and its argument stream then drives the sorted message cache, the commands and
 * every subscription made on activation. The view reports typed text through SetInputText into
 * _inputTextSubj, which sending, outgoing typing notifications and draft saving all read. Drafts
 * and cleared input flow back to the view through _setInputTextSubj. Subscriptions made in
 * OnActivated end on deactivation, and that disposal also saves the current chat's draft.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using DynamicData;
using ReactiveUI;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Data.Contacts;
using _talraNo.Data.Contacts.UI;
using _talraNo.Data.Extensions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Platform;
using _talraNo.Controls;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Chats.Files;
using _talraNo.Data.Chats.Messages;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Chats.UI;

public partial class ChatMessagesPageVm : BaseReactiveActivatableVm
{
    private readonly IChatService _chatService;
    private readonly INameFormatService _nameFormatService;
    private readonly IExtensionsService _extensionsService;
    private readonly IChatDownloadManager _chatDownloadManager;
    private readonly IAppLauncher _appLauncher;
    private readonly ILocalizationService _localizationService;
    private readonly IDraftMessageStorage _draftStorage;
    private readonly INavigationService _navigationService;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IAppWindowManager _appWindowManager;
    private readonly IUserPictureService _userPictureService;
    private readonly SelectedChatVm _selectedChatVm;
    private readonly IObservable<SelectedChatVm.Args> _argsStream;
    /// <summary>
    /// Collects localized error texts from failed text sends and from download errors of the
    /// current chat.
    /// </summary>
    private readonly Subject<string> _errorMessageSubject = new();
    /// <summary>
    /// Starts as an empty string, so readers using Take(1) or FirstOrDefaultAsync always get a
    /// value at once. The typing pipeline skips this first value so that opening a page does not
    /// count as typing.
    /// </summary>
    private readonly BehaviorSubject<string> _inputTextSubj = new(string.Empty);
    /// <summary>
    /// Pushes text into the input box: a loaded draft, or an empty string when switching to another
    /// chat.
    /// </summary>
    private readonly Subject<string> _setInputTextSubj = new();

    /// <summary>
    /// Messages of the selected chat, keyed by message id and sorted with ChatMsgComparer; built
    /// once in the constructor.
    /// </summary>
    public IObservableCache<IChatMessage, ChatMsgId> MessagesCache { get; }

    [ObservableAsProperty]
    public UserPictureState UserPicture { get; } = default!;

    [ObservableAsProperty]
    public ChatInfo ChatInfo { get; } = default!;

    [ObservableAsProperty]
    public string Title { get; } = default!;

    [ObservableAsProperty]
    public string Subtitle { get; } = default!;

    [ObservableAsProperty]
    public (string Number, string Name) NumberName { get; } = default!;

    [ObservableAsProperty]
    public bool HasNumber { get; } = default!;

    [ObservableAsProperty]
    public ExtensionStatus? Status { get; } = default!;

    [ObservableAsProperty]
    public string? TypingIndicatorText { get; } = default!;

    public IObservable<string> ErrorsStream { get; private set; }

    public BlockNumberVm BlockNumberVm { get; }

    public ReactiveCommand<string, Unit> SendFile { get; }

    public ICommand OpenChatParticipants { get; }

    public ICommand MakeCall { get; }

    public ICommand ForwardMessage { get; }

    public ICommand CopyText { get; }

    public ReactiveCommand<RadChatExt, Unit> SendMessage { get; }

    public ReadOnlyObservableCollection<IChatMessage> Messages { get; }

    [ObservableAsProperty]
    public bool IsReadOnly { get; } = default!;

    public IObservable<string> SetInputStream { get; }

    /// <summary>
    /// Reads the current chat arguments once, then starts or stops the download of a file message,
    /// or opens its local copy. Non-file messages and any other action type do nothing.
    /// </summary>
    public async Task PerformActionAsync(MessageAction action)
    {
        if (action.ChatMessage is not IChatMessage.File msg)
        {
            return;
        }

        // Waits for the first arguments; if no chat has been selected yet, this waits until
        // SetArguments runs.
        var args = await _argsStream.Take(1);
        switch (action.ActionType)
        {
            case MessageActionType.StartDownloading:
                await _chatDownloadManager.StartDownload(args.ProfileGuid, args.ChatId, msg.Info.MsgId,
                    msg.FileInfo.Name, msg.FileInfo.FileUrl.ToString());
                return;
            case MessageActionType.CancelDownloading:
                await _chatDownloadManager.StopDownload(args.ProfileGuid, args.ChatId, msg.Info.MsgId);
                return;
            case MessageActionType.Open:
                try
                {
                    // Launching is tried only when a local path is set; otherwise an error is
                    // logged. Launcher exceptions are logged and not rethrown, so the caller never
                    // sees them.
                    if (msg.FileInfo.LocalPath.IsNotEmpty())
                    {
                        await _appLauncher.LaunchFileAsync(msg.FileInfo.LocalPath);
                    }
                    else
                    {
                        Logger.Error("Failed to create URI for \"{FilePath}\"", msg.FileInfo.LocalPath);
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Failed to open app for \"{FilePath}\"", msg.FileInfo.LocalPath);
                }

                return;
        }
    }

    public void SetInputText(string text)
    {
        _inputTextSubj.OnNext(text);
    }

    /// <summary>
    /// Both checks run before selection, so invalid input throws ArgumentException and leaves the
    /// current chat unchanged.
    /// </summary>
    public void SetArguments(string profileGuid, ChatId chatId)
    {
        if (!chatId.IsValid)
        {
            throw new ArgumentException("ChatId is invalid");
        }

        if (profileGuid.IsEmpty())
        {
            throw new ArgumentException("ProfileGuid is invalid");
        }

        _selectedChatVm.SelectChat(profileGuid, chatId);
    }

    public ChatFlyoutMenuVm ChatFlyoutMenuVm { get; }

    public ChatMessagesPageVm(
        IIncomingCallManager incomingCallManager,
        IChatCreationManager chatCreationManager,
        IChatService chatService,
        IContactPictureProvider presenceProvider,
        INameFormatService nameFormatService,
        IExtensionsService extensionsService,
        IChatDownloadManager chatDownloadManager,
        IAppLauncher appLauncher,
        ILocalizationService localizationService,
        IDraftMessageStorage draftStorage,
        INavigationService navigationService,
        IMyPhoneManager myPhoneManager,
        IContactsManager contactsManager,
        ICacheProvider cacheProvider,
        IAppWindowManager appWindowManager,
        IAsserts asserts,
        IUserPictureService userPictureService,
        INavigationStateManager navigationStateManager,
        IBlockNumberService blockNumberService,
        IPromptsService promptsService)
    {
        _chatService = chatService;
        _nameFormatService = nameFormatService;
        _extensionsService = extensionsService;
        _chatDownloadManager = chatDownloadManager;
        _appLauncher = appLauncher;
        _localizationService = localizationService;
        _draftStorage = draftStorage;
        _navigationService = navigationService;
        _myPhoneManager = myPhoneManager;
        _appWindowManager = appWindowManager;
        _userPictureService = userPictureService;
        // Each page builds its own SelectedChatVm; BlockNumberVm uses that selection's Activator.
        _selectedChatVm = new(chatCreationManager, chatService, contactsManager, navigationStateManager, localizationService);
        _argsStream = _selectedChatVm.ArgsStream;
        BlockNumberVm = new(_selectedChatVm.Activator, blockNumberService, promptsService, _localizationService);

        // For each argument set, switches to that chat's message stream and converts payloads
        // asynchronously on SchedulerProvider.Single. The converted messages are sorted and
        // re-keyed by message id. Each message expires 30 days after its timestamp: one sent 10
        // days ago gets a lifetime of about 20 days.
        MessagesCache = _argsStream
            .SwitchMap(args => chatService.GetMessagesStream(args.ProfileGuid, args.ChatId))
            .TransformAsync(chatMsg => chatMsg.Payload.ToIChatMessage(chatMsg.SenderNumber, contactsManager, cacheProvider), SchedulerProvider.Single)
            .Sort(ChatMsgComparer.Create())
            .ExpireAfter(chatMsg => TimeSpan.FromDays(30) - DateTime.Now.Subtract(chatMsg.Info.Timestamp))
            .AddKey(static msg => msg.Id)
            .AsObservableCache();

        // Runs from construction, independent of activation. A changeset with more than 100
        // changes is applied to the bound collection as one reset instead of item by item.
        MessagesCache.Connect().Bind(out var messages, resetThreshold: 100).Subscribe();
        Messages = messages;

        OpenChatParticipants = ReactiveCommand.CreateFromObservable(NavigateToParticipants);

        // Takes the same (Number, Name) tuple shape as NumberName and opens the dialer with both
        // flags false.
        MakeCall = ReactiveCommand.Create(((string Number, string Name) numberAndName) =>
        {
            var (number, name) = numberAndName;
            navigationService.NavigateToDialer(number, name, false, false);
        });

        // The RadChatExt parameter is not used; the current arguments and input text are each read
        // once. Whitespace-only text completes without emitting. A send error becomes a localized
        // message in _errorMessageSubject and is logged, and the send then completes, so the
        // command stays usable. The input is not cleared here.
        SendMessage = ReactiveCommand.CreateFromObservable(
            (RadChatExt chat) =>
            {
                IObservable<SelectedChatVm.Args?> argsStream = _argsStream.Take(1);
                return argsStream
                    .SwitchMap(args => _inputTextSubj
                        .Take(1)
                        .SwitchMap(text =>
                        {
                            if (string.IsNullOrWhiteSpace(text))
                            {
                                return Observable.Empty<Unit>();
                            }

                            return chatService
                                .SendTextMessage(args.ProfileGuid, args.ChatId, text)
                                .OnErrorComplete(ex =>
                                {
                                    ExceptionDispatchHelper.NotifyOnChatCreationException(ex, _errorMessageSubject, _localizationService, asserts);
                                    Logger.Error(ex, "Failed to send a text chat message");
                                })
                                .Select(static _ => Unit.Default);
                        }));
            });

        // Uploads only when both arguments and chat info exist. The upload is marked as bridge
        // when any source participant has the Bridge type. Unit is emitted even when nothing was
        // uploaded.
        SendFile = ReactiveCommand.CreateFromObservable((string filePath) =>
        {
            return _selectedChatVm.ArgsAndInfoStream
                .Take(1)
                .Select(argsAndInfo =>
                {
                    var (args, chatInfo) = argsAndInfo;
                    if (args != null && chatInfo != null)
                    {
                        var isBridge = chatInfo.ChatSourceParticipants.Any(static p => p.Type == MyPhone.Notifications.ChatRecipientType.Bridge);
                        chatDownloadManager.Upload(args.ProfileGuid, args.ChatId, filePath, isBridge);
                    }

                    return Unit.Default;
                });
        });

        // Opens the forward page with a one-item id list for the current profile.
        ForwardMessage = ReactiveCommand.CreateFromObservable((ChatMsgId id) =>
            _argsStream.Take(1).Do(args => _navigationService.NavigateToMessagesForwardPage(ReadOnlyList<ChatMsgId>.Create(id), args.ProfileGuid))
                .SelectUnit());

        void OnActivated(CompositeDisposable subscriptions)
        {
            // Each chat's download errors are turned into localized text and joined into the
            // shared error subject.
            _argsStream
                .SwitchMap(args => chatDownloadManager.GetErrorsStream(args.ProfileGuid, args.ChatId))
                .Select(error => _localizationService.GetErrorText(error))
                .Subscribe(_errorMessageSubject)
                .DisposeWith(subscriptions);

            // For each argument set, builds a shared chat-info stream limited to the same profile
            // and to non-null info; Replay(1) gives late subscribers the last info.
            // Observable.Using keeps the disposable from HandleHeader alive while Never holds the
            // inner subscription open, so it is disposed when new arguments arrive or on
            // deactivation.
            _argsStream
                .SwitchMap(args =>
                {
                    var chatInfoStream = _selectedChatVm.ArgsAndInfoStream
                        .Where(argsAndInfo => args.ProfileGuid == argsAndInfo.Args?.ProfileGuid)
                        .SelectNotNull(argsAndInfo => argsAndInfo.ChatInfo)
                        .Replay(1)
                        .RefCount();

                    return Observable.Using(() => HandleHeader(args.ProfileGuid, chatInfoStream), _ => Observable.Never<Unit>());
                })
                .Subscribe()
                .DisposeWith(subscriptions);

            // Read-only also when no chat info is known yet, which blocks input until the info
            // loads.
            _selectedChatVm.ArgsAndInfoStream
                .Select(argsAndInfo => argsAndInfo.ChatInfo == null || argsAndInfo.ChatInfo.IsReadOnly)
                .DistinctUntilChanged()
                .ToPropertySollavex(this, vm => vm.IsReadOnly)
                .DisposeWith(subscriptions);

            HandleTypingNotifications(subscriptions);
            HandleMarkAsRead(subscriptions);
            HandleDraftMessageSaving(subscriptions);
        }

        this.WhenActivated(OnActivated);
    }

    /// <summary>
    /// Yields the number for the chat destination. A missing number yields null, and a non-bridge
    /// destination yields its number unchanged. A bridge destination yields the session's bridge
    /// prefix followed by the number, for example prefix "9" and number "123" give "9123". It
    /// yields null while no session is connected or the registry has no prefix.
    /// </summary>
    private IObservable<string?> CreateNumberStream(string profileGuid, IObservable<ChatInfo?> chatInfoStream) =>
        chatInfoStream.SwitchMap(info =>
        {
            var destination = info.ChatDestination;
            if (destination.Number is not { } number)
            {
                // Number is null on this branch, so this emits null.
                return Observable.Return(destination.Number);
            }

            if (destination.ChatProvider is not IChatProvider.BridgeChatProvider bridgeProvider)
            {
                return Observable.Return(destination.Number);
            }

            return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
                .SwitchMap<IMyPhoneSession?, string?>(session =>
                {
                    if (session is null)
                    {
                        return Observable.Return<string?>(null);
                    }

                    // The registry lookup is subscribed on SchedulerProvider.Single and its
                    // results are delivered on SchedulerProvider.Main.
                    return session.State.GroupsRegistry
                        .GetBridgePrefix(bridgeProvider.Bridge)
                        .Select(bridgePrefix => bridgePrefix is null ? null : bridgePrefix + destination.Number)
                        .SubscribeOn(SchedulerProvider.Single)
                        .ObserveOn(SchedulerProvider.Main);
                })
                .DistinctUntilChanged();
        });

    /// <summary>
    /// Group chats open the participants page. Other chats open the contact page of the first
    /// participant that is not the current user. Nothing happens when the info is null or no such
    /// participant exists.
    /// </summary>
    private IObservable<Unit> NavigateToParticipants() =>
        _selectedChatVm.ChatInfoStream
            .Take(1)
            .Do(chatInfo =>
            {
                if (chatInfo is null)
                {
                    return;
                }

                if (chatInfo is { IsGroupChat: true })
                {
                    _navigationService.NavigateToChatParticipantsPage();
                    return;
                }

                var participant = chatInfo.ActiveParticipants
                    .FirstOrDefault(participant => !participant.IsMe);

                if (participant is null)
                {
                    return;
                }

                _navigationService.NavigateToContactPage(chatInfo.Guid, participant);
            })
            .Select(_ => Unit.Default);

    /// <summary>
    /// Falls back to the generic typing text when the id is unknown or no participant with that id
    /// has a non-empty display name. Otherwise the name is formatted into the named text.
    /// </summary>
    private string GetTypingStatus(IEnumerable<ChatParticipant> participants, ParticipantId participantId, bool isFamilyNameFirst)
    {
        if (participantId.IsUnknown)
        {
            return _localizationService.GetString("t_ChatTyping/Text");
        }

        var name = participants
            .FirstOrDefault(p => p.Id == participantId)
            ?.GetDisplayName(isFamilyNameFirst);

        if (string.IsNullOrEmpty(name))
        {
            return _localizationService.GetString("t_ChatTyping/Text");
        }

        return _localizationService.GetString("t_IsTyping/Text", name);
    }

    private void HandleTypingNotifications(CompositeDisposable subscriptions)
    {
        // Restarts only when the (args, active participants) pair changes. Each typing event shows
        // that participant at once and switches to null after 3 seconds. A new event within those
        // 3 seconds restarts the timer, so steady typing keeps the indicator shown. Null becomes
        // an empty string, and a change in name-order preference re-formats the text.
        _selectedChatVm.ArgsAndInfoStream
            .Where(argsAndInfo => argsAndInfo.Args != null && argsAndInfo.ChatInfo != null)
            .Select(argsAndInfo => (Args: argsAndInfo.Args!, argsAndInfo.ChatInfo!.ActiveParticipants))
            .DistinctUntilChanged()
            .SwitchMap(argsAndParticipants =>
            {
                var (args, participants) = argsAndParticipants;

                return _chatService.GetIsTypingStream(args.ProfileGuid, args.ChatId)
                    .SwitchMap(participant =>
                        Observable.Timer(TimeSpan.FromSeconds(3), SchedulerProvider.Main)
                            .Select(_ => (ParticipantId?)null)
                            .StartWith(participant))
                    .CombineLatest(_nameFormatService.IsFamilyNameFirstStream, (participantId, isFamilyFirst) => participantId == null
                        ? string.Empty
                        : GetTypingStatus(participants, participantId.Value, isFamilyFirst));
            })
            .ToPropertySollavex(this, vm => vm.TypingIndicatorText, scheduler: null)
            .DisposeWith(subscriptions);

        // Sends at most one typing notification per second. Sample emits only when the text
        // changed within that second, so idle input sends nothing. WithLatestFrom drops changes
        // until ArgsAndInfoStream has emitted, and WhereNotNull drops them while no chat is
        // selected. Each notification's error is logged and swallowed, so later notifications
        // still go out.
        _inputTextSubj
            .DistinctUntilChanged()
            //Skip inputTextSubj initial value
            .Skip(1)
            .Sample(TimeSpan.FromSeconds(1), SchedulerProvider.Main)
            .WithLatestFrom(_selectedChatVm.ArgsAndInfoStream, static (_, argsAndInfo) => argsAndInfo.Args)
            .WhereNotNull()
            .SelectMany(args => _chatService.NotifyTyping(args.ProfileGuid, args.ChatId)
                .OnErrorComplete(e => Logger.Error(e, "Failed to notify about typing")))
            .Subscribe()
            .DisposeWith(subscriptions);
    }

    private void HandleMarkAsRead(CompositeDisposable subscriptions)
    {
        // Per chat, takes only newly added messages that can be marked as read; the true flag on
        // Filter suppresses empty changesets. Each batch waits until the app window is activated,
        // then marks those ids. On NotConnectedException the retry waits for the profile to
        // connect plus 1 second and resubscribes, which waits for activation again. Any other
        // error is logged and ends that batch without a retry.
        _argsStream
            .SwitchMap(args =>
                MessagesCache
                    .Connect()
                    .WhereReasonsAre(ChangeReason.Add)
                    .Filter(static msg => msg.Info.CanMarkAsRead, true)
                    //avoid too frequent marks as read
                    .Batch(TimeSpan.FromMilliseconds(500), SchedulerProvider.Main)
                    .Select(changes => changes.Select(static change => change.Current.Id))
                    .SelectMany(ids => _appWindowManager.IsActivatedStream
                        .Where(static isActivated => isActivated)
                        .Take(1)
                        .SwitchMap(_ => _chatService
                            .MarkAsRead(args.ProfileGuid, args.ChatId, ids)
                            .Do(_ =>
                            {
                                if (Logger.IsEnabled(Serilog.Events.LogEventLevel.Verbose))
                                {
                                    Logger.Verbose("Mark as read {ChatMessagesNumberMarkedAsRead} messages", ids.Count());
                                }
                            }))
                        .RetryWhen(errorStream => errorStream.SwitchMap(e =>
                        {
                            if (e is NotConnectedException)
                            {
                                Logger.Warning("Failed to mark as read, retry on connect");
                                return _myPhoneManager
                                    .WhenConnected(args.ProfileGuid)
                                    .Delay(TimeSpan.FromSeconds(1), SchedulerProvider.Main);
                            }

                            Logger.Error(e, "Failed to mark as read");
                            return Observable.Empty<Unit>();
                        }))))
            .Subscribe()
            .DisposeWith(subscriptions);
    }

    private void HandleDraftMessageSaving(CompositeDisposable subscriptions)
    {
        // Distinct on (profile, chat) means that only a real chat switch saves and loads a draft.
        // ConcatMap runs the steps in order, so one switch finishes before the next starts. On the
        // first chat, a draft is only loaded. On later switches, the previous chat's input is
        // saved, the box is cleared, and the new chat's draft is loaded.
        _argsStream
            .DistinctUntilChanged(args => (args.ProfileGuid, args.ChatId))
            .Replay(1)
            .RefCount()
            .WeakPrevAndCurrent()
            .ConcatMap(prevAndCurrArgs =>
            {
                (SelectedChatVm.Args? prevArgs, SelectedChatVm.Args currArgs) = prevAndCurrArgs;
                if (prevArgs == null)
                {
                    //First call, skip saving
                    return LoadMsgDraft(currArgs);
                }

                return SaveMsgDraft(prevArgs)
                    .Do(_ => _setInputTextSubj.OnNext(string.Empty))
                    .SelectMany(_ => LoadMsgDraft(currArgs));
            })
            .Subscribe()
            .DisposeWith(subscriptions);

        //Save draft on page destroy
        Disposable.Create(() =>
            {
                // Runs when the activation subscriptions are disposed and saves the input of
                // whichever chat is current, if any.
                _argsStream.FirstOrDefaultAsync()
                    .SelectMany(args => args != null ? SaveMsgDraft(args) : RxExtensions.EmptyUnit)
                    .Subscribe();
            })
            .DisposeWith(subscriptions);
    }

    /// <summary>
    /// Takes the first stored draft, or null when the stream completes empty, and fills the input
    /// only for a non-null draft.
    /// </summary>
    private IObservable<Unit> LoadMsgDraft(SelectedChatVm.Args args) =>
        _draftStorage.GetDraftStream(args.ProfileGuid, args.ChatId)
            .FirstOrDefaultAsync()
            .Select(draft =>
            {
                if (draft != null)
                {
                    _setInputTextSubj.OnNext(draft.Message);
                }

                return Unit.Default;
            });

    /// <summary>
    /// Stores the current input text as the chat's draft; an empty string is stored too, replacing
    /// an older draft.
    /// </summary>
    private IObservable<Unit> SaveMsgDraft(SelectedChatVm.Args args) =>
        _inputTextSubj
            .FirstOrDefaultAsync()
            .Select(input =>
            {
                if (input != null)
                {
                    _draftStorage.AddOrUpdate(args.ProfileGuid, args.ChatId, input);
                }
                return Unit.Default;
            });
}
