/*
 * Tracks the currently selected chat and loads its messages. SelectChat pushes arguments into a
 * subject. A pipeline turns them into (args, chat info) pairs, fetching the info when it isn't
 * supplied and then following its live updates. While the view model is active, each distinct
 * non-null selection creates a message source whose batched changes fill the exposed cache. A
 * watcher also navigates away when the profile changes or the chat is closed, archived or no
 * longer allowed. The shared replayed pipeline is connected only on activation, so no lookups run
 * before WhenActivated.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using ReactiveUI;
using Serilog;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats;

public class SelectedChatVm : ReactiveObject, IActivatableViewModel
{
    public record Args(string ProfileGuid, ChatId ChatId, ChatInfo? ChatInfo);

    private readonly IObservable<Args?> _argsStream;
    private readonly ILogger _logger;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly INavigationService _navigationService;
    private readonly IChatService _chatService;
    private readonly IProfileRegistry _profileRegistry;

    public ViewModelActivator Activator { get; } = new();

    /// <summary>
    /// Starting at null makes the pipeline's first pair (null, null), meaning no chat is selected.
    /// </summary>
    private readonly BehaviorSubject<Args?> _argsSubj = new(null);

    private readonly SourceCache<IChatMessage, ChatMsgId> _messagesCache = new(x => x.Id);
    public IObservableCache<IChatMessage, ChatMsgId> MessagesCache { get; }

    // We use Replay with 1 item to allow late subscribers and take into account messages already cached.
    public IObservable<(Args, ChatInfo?)> ArgsAndInfoStream { get; }
    public IObservable<ChatInfo?> ChatInfoStream { get; }

    public SelectedChatVm(
        IChatService chatService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        INavigationService navigationService,
        IProfileRegistry profileRegistry,
        ChatMessagesSourceFactory msgSourceFactory)
    {
        _logger = loggerFactory.Get<SelectedChatVm>();
        _schedulerProvider = schedulerProvider;
        _navigationService = navigationService;
        _chatService = chatService;
        _profileRegistry = profileRegistry;

        MessagesCache = _messagesCache.AsObservableCache();

        // Stream tuple is used to avoid duplicate calls to GetChatInfoStream and to have OnError to create a proper null tuple.
        var argsAndChatInfoStream = _argsSubj
            .DistinctUntilChanged()
            .SwitchMap(args =>
            {
                if (args == null) // SelectedChat emited null - no chat is selected
                    return Observable.Return((args, (ChatInfo?)null));
                // A supplied ChatInfo is used as is; otherwise it is requested. Either way the
                // inner SwitchMap follows GetChatInfoStream and drops the previous stream whenever
                // a newer snapshot arrives.
                var chatInfo = args.ChatInfo == null
                    ? _chatService.GetChatInfo(args.ProfileGuid, args.ChatId) // need to request chatInfo
                    : Observable.Return(args.ChatInfo); // already have a value
                return chatInfo
                    .SwitchMap(chatInfo => _chatService.GetChatInfoStream(args.ProfileGuid, chatInfo)
                        .Select(a => (args, a)))
                    .ObserveOn(schedulerProvider.Main);
            })
            .OnErrorComplete(e =>
            {
                // After any lookup error the whole pipeline completes, so later selections produce
                // no further pairs.
                _navigationService.NavigateToChatListPage(false);
                _logger.Error(e, "Failed to get chat info");
            })
            .DistinctUntilChanged() // When both cache and req change - tupple dosn't change
            .Replay(1);

        // Emits null while no chat is selected.
        ChatInfoStream = argsAndChatInfoStream.Select(argsAndInfo => argsAndInfo.Item2);
        ArgsAndInfoStream = argsAndChatInfoStream;

        // Nulls are dropped, so deselecting keeps the current message source alive. Args is a
        // record compared by value, so info updates for the same selection don't recreate the
        // source.
        _argsStream = argsAndChatInfoStream
            .SelectNotNull(argsAndInfo => argsAndInfo.Item1)
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();

        this.WhenActivated(subscriptions =>
        {
            // Using ties each source's lifetime to its inner subscription, so Switch disposes the
            // previous chat's source on a new selection. LoadMore is called before the source
            // connects, and changes are batched every 200 ms on the main scheduler.
            _argsStream
                .Select(args => Observable.Using(
                    () => msgSourceFactory.Create(args!.ProfileGuid, args.ChatId, GetChatInfo(args)),
                    source =>
                    {
                        source.LoadMore();
                        return source.Messages
                            .Connect()
                            .Batch(TimeSpan.FromMilliseconds(200), schedulerProvider.Main);
                    })
                )
                .Switch()
                .PopulateInto(_messagesCache)
                .DisposeWith(subscriptions);

            // The exit watchers are rebuilt for each selection, and the previous chat's watchers
            // are dropped.
            _argsStream
                .SwitchMap(args => HandleChatExit(args!.ProfileGuid, args.ChatId, GetChatInfo(args)))
                .Subscribe()
                .DisposeWith(subscriptions);

            argsAndChatInfoStream.Connect().DisposeWith(subscriptions);
        });
    }

    // Emits when user leaves the chat (profile change, chat delete), navigates the user to dialer page.
    private IObservable<Unit> HandleChatExit(string profileGuid, ChatId chatId, IObservable<ChatInfo> chatInfoStream)
    {
        // Fires once, on the first active profile that differs from the chat's profile.
        var profileChanged = _profileRegistry.GetActiveProfileGuidStream()
            .Select(currentProfileGuid => currentProfileGuid != profileGuid)
            .Where(shouldLeave => shouldLeave)
            .Take(1)
            .Select(_ => Unit.Default);

        var chatUnlisted = _chatService.GetChatAllowedStream(profileGuid)
            .Where(allowed => !allowed)
            .Select(_ => Unit.Default);

        // The lambda passes only a previous false with a current true. For example, false then
        // true leaves, while true then true does not, so opening an already archived chat stays
        // put.
        var chatArchived = chatInfoStream
            .Select(chatInfo => chatInfo.IsArchived)
            .PrevAndCurrent((prev, curr) => !prev && curr)
            .Where(shouldLeave => shouldLeave)
            .Select(_ => Unit.Default);

        var chatClosed = _chatService.GetChatCloseStream(profileGuid, chatId)
            .Take(1);

        // A chat that is no longer allowed goes to the dialer rather than the chat list, and this
        // isn't limited to one emission.
        var navigateToDialer = chatUnlisted
            .ObserveOn(_schedulerProvider.Main)
            .Do(_ => _navigationService.NavigateToDialer())
            .SelectUnit();

        return Observable.Merge(
                profileChanged,
                chatClosed,
                chatArchived
            )
            .ObserveOn(_schedulerProvider.Main)
            .Do(_ => _navigationService.NavigateToChatListPage(false))
            .Merge(navigateToDialer);
    }

    /// <summary>
    /// Matches pairs by profile only, not by chat id. It skips null infos and repeats and replays
    /// the latest info to each subscriber of the returned stream.
    /// </summary>
    private IObservable<ChatInfo> GetChatInfo(Args args)
    {
        return ArgsAndInfoStream
            .Where(argsAndInfo => args.ProfileGuid == argsAndInfo.Item1?.ProfileGuid)
            .SelectNotNull(argsAndInfo => argsAndInfo.Item2)
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();
    }

    /// <summary>
    /// Builds a fresh record each call. Repeating the same profile, chat and info is filtered out
    /// by value equality.
    /// </summary>
    public void SelectChat(string profileGuid, ChatId chatId, ChatInfo? chatInfo = null)
    {
        _argsSubj.OnNext(new Args(profileGuid, chatId, chatInfo));
    }
}
