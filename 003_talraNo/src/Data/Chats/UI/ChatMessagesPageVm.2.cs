/*
 * Backs the page that shows one chat. It reads the selected chat's arguments and info from the
 * shared SelectedChatVm and turns them into header properties, display text for download errors, a
 * typing indicator, automatic mark-as-read and per-chat draft text. It also sets up commands to
 * send text or files, forward a message, call the number and open the participants. Text typed by
 * the view arrives through SetInputText and is kept in _inputTextSubj, which sending, typing
 * notifications and draft saving all read. Text pushed back into the view goes out through
 * _setInputTextSubj. The bindings that need the page to be active are set up in WhenActivated and
 * torn down when it deactivates.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Input;
using _talraNo.Controls;
using _talraNo.Data.Chats.Files;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Network;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Util;
using _talraNo.Platform;
using DynamicData;
using DynamicData.Binding;
using MyPhone.Notifications;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using static _talraNo.Data.Chats.Messages.IChatMessage;
using ILogger = Serilog.ILogger;

namespace _talraNo.Data.Chats.UI;

public partial class ChatMessagesPageVm : ReactiveObject, IActivatableViewModel
{
    /// <summary>
    /// Latest input text reported by the view. As a BehaviorSubject that starts empty, it hands a
    /// value at once to each Take(1) and FirstOrDefaultAsync that reads it, so sending and draft
    /// saving never wait for typing.
    /// </summary>
    private readonly BehaviorSubject<string> _inputTextSubj = new(string.Empty);
    /// <summary>
    /// Text to place in the view's input box, such as a loaded draft or the empty string on a chat
    /// switch. A plain Subject keeps no value, so only current subscribers of SetInputStream
    /// receive it.
    /// </summary>
    private readonly Subject<string> _setInputTextSubj = new();
    private readonly IDraftMessageStorage _draftStorage;

    private readonly IProfileRegistry _profileRegistry;
    private readonly IChatService _chatService;
    private readonly INameFormatService _nameFormatService;
    private readonly IExtensionsService _extensionsService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IChatDownloadManager _chatDownloadManager;
    private readonly IAppLauncher _appLauncher;
    private readonly ILogger _logger;
    private readonly ILocalizationService _localizationService;
    private readonly INavigationService _navigationService;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IAppWindowManager _appWindowManager;
    private readonly IUserPictureService _userPictureService;
    private readonly SelectedChatVm _selectedChatVm;
    /// <summary>
    /// Non-null chat arguments with consecutive duplicates dropped. The last value is replayed to
    /// late subscribers, and the source is shared only while something is subscribed.
    /// </summary>
    private readonly IObservable<SelectedChatVm.Args> _argsStream;

    [ObservableAsProperty] public UserPictureState UserPicture { get; }
    [ObservableAsProperty] public ChatInfo ChatInfo { get; }
    [ObservableAsProperty] public string Title { get; }
    [ObservableAsProperty]
    public string Subtitle { get; }
    /// <summary>
    /// Number is empty for group chats and when the destination has no number. Name is the same
    /// text as Title.
    /// </summary>
    [ObservableAsProperty] public (string Number, string Name) NumberName { get; }
    [ObservableAsProperty] public bool HasNumber { get; }
    [ObservableAsProperty] public ExtensionStatus Status { get; }
    [ObservableAsProperty] public string TypingIndicatorText { get; }
    /// <summary>
    /// True while no chat info is known or the chat has a close reason.
    /// </summary>
    [ObservableAsProperty] public bool IsReadOnly { get; }

    public IObservable<string> ErrorsStream { get; private set; }

    public IObservableCache<IChatMessage, ChatMsgId> MessagesCache { get; }

    public ReactiveUI.ReactiveCommand<string, Unit> SendFile { get; }
    public ICommand OpenChatParticipants { get; }
    public ICommand MakeCall { get; }
    public ICommand ForwardMessage { get; }
    public ReactiveUI.ReactiveCommand<RadChatExt, Unit> SendMessage { get; }
    /// <summary>
    /// Emits each time SendMessage finishes a send that succeeded, which tells the view to clear
    /// its input.
    /// </summary>
    public IObservable<Unit> ClearInputStream { get; }
    public IObservable<string> SetInputStream { get; }
    public ReadOnlyObservableCollection<IChatMessage> Messages { get; }

    public ChatMessagesPageVm(ISharedVmStorage sharedVmStorage,
        IProfileRegistry profileRegistry,
        INavigationService navigationService,
        IChatService chatService,
        INameFormatService nameFormatService,
        IExtensionsService extensionsService,
        ISchedulerProvider schedulerProvider,
        IChatDownloadManager chatDownloadManager,
        IAppLauncher appLauncher,
        ILoggerFactory loggerFactory,
        ILocalizationService localizationService,
        IDraftMessageStorage draftStorage,
        IMyPhoneManager myPhoneManager,
        IAppWindowManager appWindowManager,
        IUserPictureService userPictureService)
    {
        _profileRegistry = profileRegistry;
        _chatService = chatService;
        _nameFormatService = nameFormatService;
        _extensionsService = extensionsService;
        _schedulerProvider = schedulerProvider;
        _chatDownloadManager = chatDownloadManager;
        _localizationService = localizationService;
        _draftStorage = draftStorage;
        _appLauncher = appLauncher;
        _navigationService = navigationService;
        _myPhoneManager = myPhoneManager;
        _appWindowManager = appWindowManager;
        _userPictureService = userPictureService;
        _logger = loggerFactory.Get<ChatMessagesPageVm>();

        _selectedChatVm = sharedVmStorage.Get<SelectedChatVm>();
        MessagesCache = _selectedChatVm.MessagesCache;

        // Item1 of each pair is the chat arguments and Item2 is the chat info. A null Item1 is
        // dropped here.
        _argsStream = _selectedChatVm.ArgsAndInfoStream
            .SelectNotNull((argsAndInfo) => argsAndInfo.Item1)
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();

        // SwitchMap follows only the errors of the current chat. Each error becomes display text:
        // a LocalizedException uses its own localized text. A ServerException uses its message, or
        // when that is empty, a generic localized text with the error type and code appended.
        ErrorsStream = _argsStream
            .SwitchMap((args) => chatDownloadManager.GetErrorsStream(args.ProfileGuid, args.ChatId))
            .Select((error) =>
            {
                if (error is LocalizedException le)
                {
                    return le.GetLocalizedMessage(_localizationService);
                }
                else if (error is ServerException se)
                {
                    if (se.Message.IsNotEmpty())
                    {
                        return se.Message;
                    }

                    var localizedException = _localizationService.GetString("t_ProfilesServerErrorCode/Text");
                    // For example, error type 2 with code 500 and an empty message gives the
                    // localized text followed by " (2/500)".
                    return $"{localizedException} ({(Int32)se.ErrorType}/{se.Code})";
                }

                // Falls back to the exception type name when the message is empty.
                return error.Message.IfEmpty(error.GetType().Name);
            });

        this.WhenActivated((subscriptions) =>
        {
            // Each new argument value gets its own header bindings. Observable.Using keeps
            // HandleHeader's subscriptions alive through Observable.Never, and SwitchMap disposes
            // them when the next arguments arrive or when the page deactivates.
            _argsStream
                .SwitchMap((args) =>
                {
                    // Only infos whose arguments have the same profile pass. The chat id is not
                    // compared here.
                    var chatInfoStream = _selectedChatVm.ArgsAndInfoStream
                        .Where((argsAndInfo) => args.ProfileGuid == argsAndInfo.Item1?.ProfileGuid)
                        .SelectNotNull((argsAndInfo) => argsAndInfo.Item2)
                        .Replay(1)
                        .RefCount();

                    return Observable
                        .Using(
                            () => HandleHeader(args.ProfileGuid, chatInfoStream),
                            (_) => Observable.Never<Unit>());
                })
                .Subscribe()
                .DisposeWith(subscriptions);

            // Reads the raw pairs, so a pair with null info makes the page read-only. The null is
            // not filtered out first.
            _selectedChatVm.ArgsAndInfoStream
                .Select((argsAndInfo) => argsAndInfo.Item2 == null || argsAndInfo.Item2.CloseReason.HasValue)
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.IsReadOnly)
                .DisposeWith(subscriptions);

            HandleTypingNotifications(subscriptions);

            HandleMarkAsRead(subscriptions);
            HandleDraftMessageSaving(subscriptions);
        });

        // The tuple is the (number, name) pair, as exposed by NumberName.
        MakeCall = ReactiveCommand.Create<(string, string)>((numberAndName) =>
        {
            var (number, name) = numberAndName;
            navigationService.NavigateToDialer(number, name, false);
        });

        // Reads the current arguments and info once. The upload starts only when both are present,
        // and it is flagged when any participant is external. The command yields Unit either way,
        // so a file may be dropped without any error.
        SendFile = ReactiveCommand.CreateFromObservable<string, Unit>((filePath) => _selectedChatVm.ArgsAndInfoStream.Take(1).Select((argsAndInfo) =>
        {
            var (args, chatInfo) = argsAndInfo;
            if (args != null && chatInfo != null)
            {
                var hasExternals = chatInfo.ChatSourceParticipants.Any((p) => p.Type == ChatRecipientType.CRTExternal);
                chatDownloadManager.Upload(args.ProfileGuid, args.ChatId, filePath, hasExternals);
            }

            return Unit.Default;
        }));

        // Can execute only while the input has non-whitespace text. One execution reads the
        // current arguments and text once. Blank text completes without emitting. A failed send is
        // logged and completes, so the command does not fault and ClearInputStream does not fire.
        SendMessage = ReactiveCommand.CreateFromObservable((RadChatExt? _) =>
        {
            return _argsStream.Take(1).SwitchMap((args) =>
            {
                return _inputTextSubj.Take(1).SwitchMap((text) =>
                {
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        return Observable.Empty<Unit>();
                    }

                    return _chatService.SendTextMessage(args.ProfileGuid, args.ChatId, text)
                        .OnErrorComplete((e) => { _logger.Error(e, "Failed to send a text chat message"); })
                        .Select((_) => Unit.Default);
                });
            });
        }, _inputTextSubj.Select((str) => !string.IsNullOrWhiteSpace(str)).DistinctUntilChanged());

        // Wraps the single id in a list and opens the forward page for the current profile.
        ForwardMessage = ReactiveCommand.CreateFromObservable((ChatMsgId id) => _argsStream.Take(1)
            .Do((args) => { navigationService.NavigateToMessagesForwardPage(ReadOnlyList<ChatMsgId>.Create(id), args.ProfileGuid); })
            .SelectUnit());

        // The command's result stream emits only for successful sends, and it is delivered on the
        // main scheduler for the view.
        ClearInputStream = SendMessage.ObserveOn(_schedulerProvider.Main);
        SetInputStream = _setInputTextSubj.ObserveOn(_schedulerProvider.Main);

        OpenChatParticipants = ReactiveCommand.CreateFromObservable(NavigateToParticipants);
    }

    /// <summary>
    /// Feeds the send command's can-execute state, outgoing typing notifications and draft saving.
    /// </summary>
    public void SetInputText(string text)
    {
        _inputTextSubj.OnNext(text);
    }

    /// <summary>
    /// Throws ArgumentException on an invalid chat id or an empty profile guid before anything is
    /// selected.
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

        _selectedChatVm.SelectChat(profileGuid, chatId, null);
    }

    public ViewModelActivator Activator { get; } = new();

    public async Task PerformActionAsync(MessageAction action)
    {
        // Waits for the current arguments. If none has arrived yet, the await lasts until one
        // does.
        var args = await _argsStream.Take(1);
        // Only file messages are handled, and any other message type or action type is ignored.
        switch (action.ChatMessage) {
            case IChatMessage.File fileMessage:
                switch (action.ActionType) {
                    case MessageActionType.StartDownloading:
                        await _chatDownloadManager.StartDownload(args.ProfileGuid, args.ChatId, fileMessage.Info.MsgId, fileMessage.FileInfo.Name, fileMessage.FileInfo.FileUrl.ToString());
                        break;
                    case MessageActionType.CancelDownloading:
                        await _chatDownloadManager.StopDownload(args.ProfileGuid, args.ChatId, fileMessage.Info.MsgId);
                        break;
                    case MessageActionType.Open:
                        try {
                            // The launcher is called only for a non-empty local path; otherwise
                            // the path is only logged. Launcher exceptions are logged and not
                            // rethrown.
                            if (fileMessage.FileInfo.LocalPath.IsNotEmpty()) {
                                await _appLauncher.LaunchFileAsync(fileMessage.FileInfo.LocalPath);
                            }
                            else {
                                _logger.Error("Failed to create URI for \"{FilePath}\"", fileMessage.FileInfo.LocalPath);
                            }
                        }
                        catch (Exception e) {
                            _logger.Error(e, "Failed to open app for \"{FilePath}\"", fileMessage.FileInfo.LocalPath);
                        }
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// The header of the open chat: its info, picture and name, the number to call (none in a
    /// group chat) and, for a colleague, the colleague's status. Kept current while the chat's
    /// info changes; disposing it stops the updates.
    /// </summary>
    private IDisposable HandleHeader(string profileGuid, IObservable<ChatInfo> chatInfoStream)
    {
        var subscriptions = new CompositeDisposable();
        var main = _schedulerProvider.Main;

        chatInfoStream.ObserveOn(main)
            .ToPropertyEx(this, vm => vm.ChatInfo)
            .DisposeWith(subscriptions);

        // Switch keeps only the picture stream of the latest chat info.
        chatInfoStream.Select(info => _userPictureService.GetForChat(info))
            .Switch()
            .ObserveOn(main)
            .ToPropertyEx(this, vm => vm.UserPicture)
            .DisposeWith(subscriptions);

        // The public name when the chat has one, else the other participants' names.
        var titleStream = chatInfoStream
            .CombineLatest(_nameFormatService.CreateIsFamilyFirstStream(profileGuid), (info, isFamilyFirst) =>
                !string.IsNullOrEmpty(info.PublicName)
                    ? info.PublicName
                    : string.Join(", ", info.ChatSourceParticipants
                        .Where(p => !p.IsMe)
                        .Select(p => p.GetDisplayName(isFamilyFirst, true))
                        .Where(name => !string.IsNullOrEmpty(name))))
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();

        titleStream.ObserveOn(main)
            .ToPropertyEx(this, vm => vm.Title)
            .DisposeWith(subscriptions);

        chatInfoStream.Select(info => info.IsGroupChat
                ? _localizationService.GetString("t_GroupChatDescription/Text")
                : info.ChatDestination?.Number ?? string.Empty)
            .DistinctUntilChanged()
            .ObserveOn(main)
            .ToPropertyEx(this, vm => vm.Subtitle)
            .DisposeWith(subscriptions);

        // Group chats yield a null number, which becomes the empty string. So HasNumber is false
        // for them, and also for a direct chat whose destination has no number.
        var numberNameStream = chatInfoStream
            .Select(info => info.IsGroupChat ? null : info.ChatDestination?.Number)
            .CombineLatest(titleStream, (number, name) => (Number: number ?? string.Empty, Name: name))
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();

        numberNameStream.ObserveOn(main)
            .ToPropertyEx(this, vm => vm.NumberName)
            .DisposeWith(subscriptions);

        numberNameStream.Select(numberName => !string.IsNullOrEmpty(numberName.Number))
            .DistinctUntilChanged()
            .ObserveOn(main)
            .ToPropertyEx(this, vm => vm.HasNumber)
            .DisposeWith(subscriptions);

        // The status stream is opened again only when the extension info changes. A null extension
        // gives a null status, and Switch drops the previous extension's stream.
        chatInfoStream.Select(info => info.ChatDestination?.Contact?.ExtensionInfo)
            .DistinctUntilChanged()
            .Select(ext => ext == null
                ? Observable.Return<ExtensionStatus>(null)
                : _extensionsService.GetExtensionStatusStream(profileGuid, ext.ExtensionWithoutPrefix, ext.BridgeNumber))
            .Switch()
            .ObserveOn(main)
            .ToPropertyEx(this, vm => vm.Status)
            .DisposeWith(subscriptions);

        // Disposed by the Observable.Using in the constructor.
        return subscriptions;
    }

    private IObservable<Unit> NavigateToParticipants()
    {
        // Does nothing without chat info. A group chat opens the participants page. Otherwise the
        // first active participant that is not me opens the contact page, and nothing happens if
        // there is none.
        return _selectedChatVm.ChatInfoStream
            .Take(1)
            .Do((chatInfo) =>
            {
                if (chatInfo == null)
                {
                    return;
                }

                if (chatInfo.IsGroupChat == true)
                {
                    _navigationService.NavigateToChatParticipantsPage();
                }
                else
                {
                    var participant = chatInfo.ActiveParticipants.FirstOrDefault((participant) => participant.IsMe == false);
                    if (participant is null)
                    {
                        return;
                    }

                    _navigationService.NavigateToContactPage(chatInfo.Guid, participant);
                }
            })
            .SelectUnit();
    }

    /// <summary>
    /// Falls back to the generic typing text when the participant id is unknown or no non-empty
    /// name is found for it. Otherwise the name is formatted into the "is typing" text.
    /// </summary>
    private string GetTypingStatus(IEnumerable<ChatParticipant> participants, ParticipantId participantId, bool isFamilyNameFirst)
    {
        if (participantId.IsUnknown)
        {
            return _localizationService.GetString("t_ChatTyping/Text");
        }

        var name = participants.FirstOrDefault((p) => p.Id == participantId)?.GetDisplayName(isFamilyNameFirst);
        if (string.IsNullOrEmpty(name))
        {
            return _localizationService.GetString("t_ChatTyping/Text");
        }

        return _localizationService.GetString("t_IsTyping/Text", name);
    }

    private void HandleTypingNotifications(CompositeDisposable subscriptions)
    {
        // The typing stream is restarted when the arguments or the active participant list change.
        _selectedChatVm.ArgsAndInfoStream
            .Where((argsAndInfo) => argsAndInfo.Item1 != null && argsAndInfo.Item2 != null)
            .Select((argsAndInfo) => (argsAndInfo.Item1, argsAndInfo.Item2!.ActiveParticipants))
            .DistinctUntilChanged()
            .SwitchMap((argsAndParticipants) =>
            {
                var (args, participants) = argsAndParticipants;
                // Each typing event emits the participant at once and null after three seconds. A
                // new event restarts the timer through SwitchMap, so events at 0 s and 2 s keep
                // the text until 5 s. A null id gives empty text.
                return _chatService.GetIsTypingStream(args.ProfileGuid, args.ChatId)
                    .SwitchMap((participant) => Observable
                        .Timer(TimeSpan.FromSeconds(3), _schedulerProvider.Main)
                        .Select((_) => default(ParticipantId?))
                        .StartWith(participant))
                    .CombineLatest(
                        _nameFormatService.IsFamilyNameFirstStream,
                        (participantId, isFamilyFirst) =>
                            !participantId.HasValue ? string.Empty : GetTypingStatus(participants, participantId.Value, isFamilyFirst));
            })
            .ToPropertyEx(this, vm => vm.TypingIndicatorText, deferSubscription: false)
            .DisposeWith(subscriptions);

        // Skip(1) ignores the text already held when the page activates. Sample limits
        // notifications to at most one per second while the text keeps changing, and a moment with
        // no arguments sends nothing.
        _inputTextSubj
            .DistinctUntilChanged()
            .Skip(1)
            .Sample(TimeSpan.FromSeconds(1), _schedulerProvider.Main)
            .WithLatestFrom(_selectedChatVm.ArgsAndInfoStream, (_, argsAndInfo) => argsAndInfo.Item1)
            .WhereNotNull()
            .SelectMany((args) =>
            {
                return _chatService
                    .NotifyTyping(args.ProfileGuid, args.ChatId)
                    .OnErrorComplete((e) =>
                    {
                        _logger.Error(e, "Failed to notify about typing");
                    });
            })
            .Subscribe()
            .DisposeWith(subscriptions);
    }

    private void HandleMarkAsRead(CompositeDisposable subscriptions)
    {
        _argsStream
            .SwitchMap((args) =>
            {
                // Watches only messages newly added to the cache that can be marked as read.
                return MessagesCache
                    .Connect(predicate: null, suppressEmptyChangeSets: true)
                    .WhereReasonsAre(ChangeReason.Add)
                    .Filter((msg) => msg.Info.CanMarkAsRead, suppressEmptyChangeSets: true)
                    .Batch(TimeSpan.FromMilliseconds(500), _schedulerProvider.Main)
                    .Select((changes) => changes.Select(change => change.Current.Id))
                    .SelectMany((ids) =>
                    {
                        // Waits until the app window is active, so messages that arrive while it
                        // is in the background are marked only once it is active again.
                        return _appWindowManager.IsActivatedStream
                            .Where((isActivated) => isActivated)
                            .Take(1)
                            .SwitchMap((a) =>
                            {
                                return _chatService.MarkAsRead(args.ProfileGuid, args.ChatId, ids)
                                    .Do((_) =>
                                    {
                                        if (_logger.IsEnabled(Serilog.Events.LogEventLevel.Verbose))
                                        {
                                            _logger.Verbose("Mark as read {ChatMessagesNumberMarkedAsRead} messages", ids.Count());
                                        }
                                    });
                            })
                            .RetryWhen((errorStream) =>
                            {
                                return errorStream
                                    .SwitchMap((e) =>
                                    {
                                        // A NotConnectedException retries one second after the
                                        // profile connects. Any other error returns an empty
                                        // notifier, which ends the retrying and drops that batch.
                                        if (e is NotConnectedException)
                                        {
                                            _logger.Warning("Failed to mark as read, retry on connect");
                                            return _myPhoneManager
                                                .WhenConnected(args.ProfileGuid)
                                                .Delay(TimeSpan.FromSeconds(1), _schedulerProvider.Main);
                                        }
                                        _logger.Error(e, "Failed to mark as read");
                                        return Observable.Empty<Unit>();
                                    })
                                    ;
                            });
                    })
                    ;
            })
            .Subscribe()
            .DisposeWith(subscriptions);
    }

    private void HandleDraftMessageSaving(CompositeDisposable subscriptions)
    {
        // ConcatMap runs each save-then-load in order, so a fast chat switch cannot mix one chat's
        // draft into another.
        _argsStream
            .DistinctUntilChanged(args => (args.ProfileGuid, args.ChatId))
            .Replay(1)
            .RefCount()
            .WeakPrevAndCurrent()
            .ConcatMap(prevAndCurrArgs =>
            {
                (SelectedChatVm.Args? prevArgs, SelectedChatVm.Args currArgs) = prevAndCurrArgs;
                // On a switch, the current input is saved as the previous chat's draft, the input
                // is cleared, and then the new chat's draft is loaded.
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
                // The replayed arguments give the last chat, and its draft is saved from the input
                // text when the activation subscriptions are disposed.
                _argsStream.FirstOrDefaultAsync()
                    .SelectMany(args => args != null ? SaveMsgDraft(args) : RxExtensions.EmptyUnit)
                    .Subscribe();
            })
            .DisposeWith(subscriptions);
    }

    /// <summary>
    /// Reads the stored draft once. The input is set only when a draft exists, so a chat without
    /// one keeps the input as it is, which after a switch is empty.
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
    /// Reads the current input at once from the BehaviorSubject. Empty text is stored too, as only
    /// null is skipped.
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
