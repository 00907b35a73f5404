/*
 * Keeps a keyed cache of chats for the active profile and exposes it to the UI as a live,
 * per-item-updated cache. Profile changes, chat permission and the connected session are chained
 * with SwitchMap, so each change drops the previous inner stream, and any missing link empties the
 * cache. With a session, server pages, removals, archive moves and new-message chats become update
 * events that are applied to the cache on the single scheduler. SetContext must be called before
 * any page is requested; LoadMore then fetches later pages in order.
 */
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Chats.UI;
using DynamicData;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using ReactiveUI;
using ISchedulerProvider = _talraNo.Data.Util.ISchedulerProvider;
using ILogger = Serilog.ILogger;

namespace _talraNo.Data.Chats.Chats;

/// <summary>
/// Source items for the list of chats.
/// </summary>
public sealed class ChatListItemsSource : IDisposable
{
    private readonly IMyPhoneManager                   _myPhoneManager;
    private readonly ISchedulerProvider                _schedulerProvider;
    private readonly IAsserts                          _asserts;
    private readonly IChatService                      _chatService;
    private readonly ILogger                           _logger;
    private readonly CompositeDisposable               _subscriptions = new();
    /// <summary>
    /// Chats are keyed by their Id, so a repeated chat from a later page or event replaces the
    /// earlier entry.
    /// </summary>
    private readonly SourceCache<ChatInfo, ChatId>     _chatCache     = new(x => x.Id);
    /// <summary>
    /// Holds only the latest context, so a session that starts after SetContext still receives it.
    /// </summary>
    private readonly ReplaySubject<ChatListContext>    _chatListContextSubj = new (1);
    private readonly Subject<double>                   _loadMore = new ();
    private readonly IObservable<ChatListContext>      _chatListContextStream;
    /// <summary>
    /// Page counter: a StartWith emits 0, and each LoadMore value that differs from the previous
    /// one adds 1. A new subscription restarts at 0, so each new context starts paging again from
    /// the first page.
    /// </summary>
    private readonly IObservable<int>                  _chatPageStream;
    /// <summary>
    /// Read-only view of the cache in which each chat is kept current by its own info stream;
    /// changes are delivered on the main scheduler.
    /// </summary>
    public readonly  IObservableCache<ChatInfo, ChatId> ChatItems;

    public ChatListItemsSource(
        IProfileRegistry                profileRegistry,
        IMyPhoneManager                 myPhoneManager,
        ISchedulerProvider              schedulerProvider,
        ILoggerFactory loggerFactory,
        IChatService                    chatService,
        IAsserts                        asserts,
        ChatItemFactory                 itemsFactory)
    {
        _myPhoneManager    = myPhoneManager;
        _schedulerProvider = schedulerProvider;
        _asserts           = asserts;
        _chatService       = chatService;
        
        _logger = loggerFactory.Get<ChatListItemsSource>();
        
        // Sequential page loader
        _chatPageStream = _loadMore
            .DistinctUntilChanged()
            .Scan(0, (acc, request) => ++acc)
            .StartWith(0)
            .DistinctUntilChanged();

        _chatListContextStream = _chatListContextSubj.DistinctUntilChanged();
        
        // No active profile, chat not allowed, or no connected session each yields a CleanEvent.
        // Any change at a level cancels every stream beneath it.
        profileRegistry
            .GetActiveProfileGuidStream()
            .ObserveOn(schedulerProvider.Single)
            .SwitchMap(profileGuid =>
            {
                // Logout from account or is not selected
                if (profileGuid == null)
                {
                    asserts.AssertSingleThread();
                    return Observable.Return<IChatListUpdate>(new IChatListUpdate.CleanEvent());
                }

                return chatService
                    .GetChatAllowedStream(profileGuid)
                    .ObserveOn(schedulerProvider.Single)
                    .SwitchMap(chatAllowed =>
                    {
                        if (!chatAllowed)
                        {
                            asserts.AssertSingleThread();
                            return Observable.Return<IChatListUpdate>(new IChatListUpdate.CleanEvent());
                        }
                        
                        // Chat allowed for current profile account
                        return
                            _myPhoneManager
                                .ConnectedSessionOrNullStream(profileGuid)
                                .ObserveOn(schedulerProvider.Single)
                                .SwitchMap(session =>
                                {
                                    if (session == null)
                                    {
                                        asserts.AssertSingleThread();
                                        return Observable.Return<IChatListUpdate>(new IChatListUpdate.CleanEvent());
                                    }
                
                                    return ListenChatEvents(profileGuid, session);
                                });
                    });
            })
            .Do(chatListAction =>
            {
                // Execute on main
                asserts.AssertSingleThread();
                // Every cache write happens here on the single scheduler. The message filter in
                // ListenChatEvents reads the cache on that same scheduler.
                switch (chatListAction)
                {
                    case IChatListUpdate.CleanEvent:
                        _chatCache.Clear();
                        break;
                    
                    case IChatListUpdate.RemoveChatEvent removedChat:
                        _chatCache.RemoveKey(removedChat.id);
                        break;
                    
                    case IChatListUpdate.LoadMoreItemsChatEvent conversationListResponse:
                        // Page 0 marks a fresh context, so the list from the previous search or
                        // directory is dropped before the new rows go in.
                        if (conversationListResponse.FirstPage)
                        {
                            _chatCache.Clear();
                        }
                        
                        _chatCache.AddOrUpdate(conversationListResponse.list);
                        break;
                    
                    case IChatListUpdate.AddChatEvent addedChat:
                        _chatCache.AddOrUpdate(addedChat.Chat);
                        break;
                }
            })
            .Subscribe()
            .DisposeWith(_subscriptions);
        
        // Each cached chat is mapped to its own update stream. An error ends only that chat's
        // stream, after logging, and leaves its last value in place.
        ChatItems = _chatCache
            .Connect()
            .TransformOnObservable(chat =>
            {
                return profileRegistry
                    .GetActiveProfileGuidStream()
                    .ObserveOn(_schedulerProvider.Single)
                    .SwitchMap(guid => !string.IsNullOrEmpty(guid) ? _chatService.GetChatInfoStream(guid, chat) : Observable.Return(chat))
                    .OnErrorComplete(e =>
                    {
                        _logger.Error(e, "Failed update chat info");
                    });
                
            })
            .ObserveOn(_schedulerProvider.Main)
            .AsObservableCache();
    }
    
    /// <summary>
    /// Set chat list context.
    /// </summary>
    /// <param name="context">Chat context</param>
    public void SetContext(ChatListContext context)
    {
        // A context equal to the previous one is ignored. Otherwise page loading restarts from
        // page 0.
        _chatListContextSubj.OnNext(context);
    }

    /// <summary>
    /// Load next page
    /// </summary>
    /// <param name="next">Next page index</param>
    public void LoadMore(double next)
    {
        // The argument only has to differ from the last call, because it is not used as a page
        // index. Calls with 1, 1, 2 request pages 1 and 2.
        _loadMore.OnNext(next);
    }

    /// <summary>
    /// Listen for chat related events.
    /// </summary>
    /// <param name="guid">GUID of profile</param>
    /// <param name="session">Current session</param>
    /// <returns></returns>
    private IObservable<IChatListUpdate> ListenChatEvents(string guid, IMyPhoneSession session)
    {
        // Merges four event sources: page loads, server removals, chats that leave the shown
        // directory, and chats created by new messages. Pages load one at a time through
        // ConcatMap, and a new context cancels a page still in flight.
        return 
            // On chat context change request chat page
            _chatListContextStream
                .ObserveOn(_schedulerProvider.Single)
                .SwitchMap(chatContext =>
                    _chatPageStream.ConcatMap(page =>
                        RequestChatList(session, page, chatContext.Search, chatContext.ChatDirectoryType, chatContext.ActiveOnly)
                            .Do(x =>
                            {
                                _asserts.AssertSingleThread();
                            })
                            .Select(conversationList => new IChatListUpdate.LoadMoreItemsChatEvent(page == 0, conversationList))))
                .Select(x => x as IChatListUpdate)
            
            // Removed chats
            .Merge(session.ChannelStream
                .Select(channel => channel.ConversationRemoved)
                .ObserveOn(_schedulerProvider.Single)
                .WhereNotNull()
                .Do(x =>
                {
                    _asserts.AssertSingleThread();
                })
                .Select(conversationRemoved => new IChatListUpdate.RemoveChatEvent(new ChatId(conversationRemoved.IdConversation)))
                .Select(x => x as IChatListUpdate))
            
            // Update chat info
            .Merge(
                session.ChannelStream
                    .Select(channel => channel.ConversationInfo)
                    .ObserveOn(_schedulerProvider.Single)
                    .WhereNotNull()
                    .WithLatestFrom(_chatListContextStream)
                    .Where(chatInfo =>
                    {
                        // A chat whose archived flag no longer matches the directory on view is
                        // removed. Example: while viewing Archived, an update saying the chat is
                        // not archived removes it. No update passes until a context has been set.
                        bool chatArchived = chatInfo.Item2.ChatDirectoryType == ChatDirectoryType.Archived;
                        return chatInfo.Item1.Conversation.IsArchived != chatArchived;
                    })
                    .Select(x => x.Item1)
                    .Select(chatInfo => new IChatListUpdate.RemoveChatEvent(new ChatId(chatInfo.Conversation.IdConversation)))
                    .Select(x => x as IChatListUpdate))
            
            // Listen chat messages (add new chat)
            .Merge(session.ChannelStream
                .Select(channel => channel.MyChatMessages?.Messages)
                .ObserveOn(_schedulerProvider.Single)
                .WhereNotNull()
                .Select(messages =>
                {
                        // Seems to be some events are duplicated, so we need to dedup them by conversation id
                        return messages
                            .OrderBy(x => x.Id)
                            .DistinctBy(x => x.IdConversation)
                            .Select(x => (new ChatId(x.IdConversation), x))
                            .Where(x => !_chatCache.Lookup(x.Item1).HasValue)
                            .Select(message =>
                                _chatService.GetChatInfo(guid, message.Item1, message.Item2)
                                    .Select(chat => new IChatListUpdate.AddChatEvent(chat)));
                })
                .Do(x =>
                {
                    // Each message batch is sorted by Id and reduced to the lowest-Id message per
                    // conversation. Conversations already in the cache are skipped, and chat info
                    // is fetched for the rest. Batches are processed in order, and a chat is added
                    // only if its archived flag matches the current directory.
                    _asserts.AssertSingleThread();
                })
                .ConcatMap(addEvents => Observable.Merge(addEvents))
                .WithLatestFrom(_chatListContextStream, (ev, context) => (ev, context.ChatDirectoryType))
                .SelectNotNull(x => (x.Item2 == ChatDirectoryType.Archived) == x.Item1.Chat.IsArchived ? x.Item1 : null)
                .Select(x => x as IChatListUpdate))
            .OnErrorReturnItem(new IChatListUpdate.CleanEvent(), e => 
            { 
                // Any error in the merged stream is logged, and a CleanEvent is returned in its
                // place.
                _logger.Error(e, "Failed to update chats"); 
            })
            .ObserveOn(_schedulerProvider.Single);
    }
    
    /// <summary>
    /// Request chat list.
    /// </summary>
    /// <param name="session">MyPhone session</param>
    /// <param name="page">Requested page</param>
    /// <param name="search">Search string</param>
    /// <param name="directoryType">Directory type</param>
    private IObservable<IReadOnlyList<ChatInfo>> RequestChatList(IMyPhoneSession session, int page, string search, ChatDirectoryType directoryType, bool isActive)
    {
        // The offset is the page times the page size, so page 2 starts two full pages in. The
        // search text is wrapped in percent signs for a pattern match.
        var request = new RequestMyChatParties
        {
            Count            = IncrementalLoadingUtils.PAGE_ITEMS_COUNT,
            From             = page * IncrementalLoadingUtils.PAGE_ITEMS_COUNT,
            IsArchived       = directoryType == ChatDirectoryType.Archived,
            SearchString     = $"%{search}%",
            IsActive         = isActive,
        }.ToGm();
        var observable = session.PerformRequest(request);
        
        // A response without MyChatParties throws. The handler at the end turns that, and any
        // other error, into an empty list.
        return observable
            .Select(gm => gm.MyChatParties ?? throw new Exception("Response does not contain MyChatParties"))
            .ObserveOn(_schedulerProvider.Single)
            .WithLatestFrom(session.State.MyInfoStream)
            .SwitchMap(responseAndInfo =>
            {
                var (response, myInfo) = responseAndInfo;
                _asserts.AssertSingleThread();
                // Pairs each participant with the last messages of its conversation. A party with
                // none gets null through DefaultIfEmpty and FirstOrDefault.
                var chats = response
                    .Participants
                    .GroupJoin(response.LastMessages, 
                        party => party.IdConversation,
                        message => message.IdConversation,
                        (party, message) => new
                        {
                            Party = party,
                            Message = message.DefaultIfEmpty()
                        })
                    .Select(chats =>
                    {
                        return _chatService.CreateChatSourceItem(
                            session.ProfileGuid, 
                            chats.Message.FirstOrDefault(), 
                            chats.Party, 
                            myInfo.Number);
                    });
                
                if (chats.Any())
                {
                    // The per-chat streams are combined, and only the first combined result is
                    // taken as the page.
                    return chats.Zip().Take(1).Select(x => x.ToReadOnlyList());
                }

                // An empty page still emits an empty list, so the page event completes and the
                // next page in the queue can start.
                return Observable.Return(ReadOnlyList<ChatInfo>.Empty);
            })
            .OnErrorReturnItem(ReadOnlyList<ChatInfo>.Empty, e => 
            { 
                _logger.Error(e, "Failed to load chats"); 
            });
    }

    /// <summary>
    /// Subscriptions are cleared first, so no update reaches the cache or the item view after they
    /// are disposed.
    /// </summary>
    public void Dispose()
    {
        _subscriptions.Clear();
        ChatItems.Dispose();
        _chatCache.Dispose();
    }
}
