using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using Serilog;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Data.Chats.Messages;
using Contact = _talraNo.Data.Contacts.Contact;

// ReSharper disable AccessToDisposedClosure. In rx every observable either completes prematurely, or runs until the end of app.

namespace _talraNo.Data.Chats;

internal sealed class PartyInfoRepository : IPartyInfoRepository
{
    private readonly CompositeDisposable _subscriptions = new ();
    private readonly InstanceCounter<PartyInfoRepository> _counter = new ();
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _logger;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IContactService _contactService;
    private readonly RequestMultiplexer<ChatId, ChatId, ResponseConversationInfo> _multiplexer;
    private readonly IObservable<ImmutableDictionary<ChatId, ResponseConversationInfo>> _chatsStream;

    /// <summary> Used to request chats that the app didn't know about. Cached chats don't go through this subject. </summary>
    private readonly Subject<ResponseConversationInfo> _requestedSubj = new ();

    public PartyInfoRepository(IMyPhoneManager myPhoneManager, IProfileRegistry profileRegistry, ILoggerFactory loggerFactory,
        IContactService contactService, IAsserts asserts, ISchedulerProvider schedulerProvider, IDraftMessageStorage draftMessageStorage)
    {
        _profileRegistry = profileRegistry;
        _myPhoneManager = myPhoneManager;
        _schedulerProvider = schedulerProvider;
        _contactService = contactService;
        _logger = loggerFactory.GetForInstance(_counter);

        var sessionStreamOrNullStream = profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(guid => string.IsNullOrEmpty(guid)
                ? Observable.Return((IMyPhoneSession?)null)
                : myPhoneManager.ConnectedSessionOrNullStream(guid));

        _multiplexer = new RequestMultiplexer<ChatId, ChatId, ResponseConversationInfo>(
            chatId =>
            {
                // The request is built once per chat id and reused when the session switches.
                var request = new RequestCreateConversation { IdConversation = chatId.Value }.ToGm();

                return sessionStreamOrNullStream.SwitchMap(session =>
                {
                    // With no session the request emits nothing and stays pending until a session
                    // appears.
                    if (session is null)
                        return Observable.Empty<ResponseConversationInfo>();

                    return session.PerformRequest(request)
                        .Select(gm => gm.ConversationInfo ?? throw new RequestFailedException(
                            request.MessageId, "Invalid response"));
                });
            },
            chatId => chatId,
            asserts);

        // Shared with Replay(1) so every reader gets the latest snapshot without rebuilding the
        // pipeline.
        _chatsStream = CreateChatListStream().Replay(1).RefCount();

        // Runs for the whole life of the repository, independent of whether anyone reads the
        // cache, so drafts are cleared on every remote removal.
        _ = profileRegistry.ConnectedSessionOrNullStream(myPhoneManager).SwitchMap(session =>
        {
            if (session is null)
                return Observable.Empty<Unit>();
            
            return CreateDeleteStream(session)
                .Do(action =>
                {
                    // The delete stream only ever yields Delete actions, so this cast always
                    // holds.
                    var delete = (PartyInfoAction.Delete)action;
                    draftMessageStorage.Remove(session.ProfileGuid, delete.ChatId);
                })
                .SelectUnit();
        })
            .Subscribe()
            .DisposeWith(_subscriptions);
        
        // Keeps the cache hot so chats are tracked even while nobody is subscribed.
        _ = _chatsStream.Subscribe().DisposeWith(_subscriptions);
    }

    private IObservable<ImmutableDictionary<ChatId, ResponseConversationInfo>> CreateChatListStream()
    {
        var emptyReturn = ImmutableDictionary<ChatId, ResponseConversationInfo>.Empty;
        
        return _profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(guid =>
            {
                if (string.IsNullOrEmpty(guid))
                    return Observable.Return(emptyReturn);
                
                return _myPhoneManager.ConnectedSessionOrNullStream(guid).SwitchMap(session =>
                {
                    if (session is null)
                        return Observable.Return(emptyReturn);
                    
                    // Updates, on-demand fetches and removals are folded into one dictionary per
                    // session; a new session or profile starts again from an empty cache.
                    var chatListStream = ChatEventScanStream(Observable.Merge(CreateUpdateStream(session),
                        CreateAddStream(), CreateDeleteStream(session)));

                    var chatInvalidateStream = CreateChatInvalidationStream(session, chatListStream);
                    // Every new chat list resubscribes the invalidation stream, so contact
                    // watchers always match the current set of chats; an invalidation removes the
                    // chat only from the snapshot it was built on.
                    return chatListStream.SwitchMap(chatList => chatInvalidateStream
                        .Select(invalidChatId =>
                        {
                            if (chatList.ContainsKey(invalidChatId))
                                return chatList.Remove(invalidChatId);

                            _logger.Warning("Trying to invalidate nonexisting chat");
                            return chatList;
                        })
                        .StartWith(chatList));
                });
            })
            .OnErrorReturnItem(emptyReturn, ex =>
            {
                _logger.Error(ex, "Chat cache failed");
            })
            .StartWith(ImmutableDictionary<ChatId, ResponseConversationInfo>.Empty);
    }

    private IObservable<PartyInfoAction> CreateUpdateStream(IMyPhoneSession session) => session.ChannelStream
        .Where(gm => gm.ConversationInfo != null)
        .Do(gm => _logger.Verbose("Chat add/update {ChatId}", gm.ConversationInfo!.Conversation.IdConversation))
        .Select(gm => new PartyInfoAction.AddOrUpdate(gm.ConversationInfo!));

    private IObservable<PartyInfoAction> CreateAddStream() => _requestedSubj
        .Do(chatInfo => _logger.Verbose("Start tracking chat {ChatId}", chatInfo.Conversation.IdConversation))
        .Select(x => new PartyInfoAction.AddOrUpdate(x));
            
    private IObservable<PartyInfoAction> CreateDeleteStream(IMyPhoneSession session) => session.State.MyInfoStream
        .Select(myInfo => myInfo.Number)
        .Take(1)
        .SwitchMap(myNumber => session.ChannelStream
            .Where(gm =>
            {
                var conversationRemoved = gm.ConversationRemoved;
                if (conversationRemoved is null)
                    return false;

                var takenBy = conversationRemoved.TakenBy;
                // A removal taken over by this same extension with no bridge number is not a
                // delete for this user, so the chat stays cached and its draft is kept.
                if (takenBy?.BridgeNumber.IsEmpty() == true && takenBy.ExtNumber == myNumber)
                    return false;

                return true;
            })
            .Select(gm =>
            {
                var toRemove = new ChatId(gm.ConversationRemoved.IdConversation);
                _logger.Verbose("Stop tracking {ChatId}", toRemove.Value);
                return (PartyInfoAction)new PartyInfoAction.Delete(toRemove);
            }));

    /// <summary>
    /// Replay(1).RefCount() lets the invalidation stream and the returned stream share one scan
    /// instead of each accumulating its own copy.
    /// </summary>
    private IObservable<ImmutableDictionary<ChatId, ResponseConversationInfo>>
        ChatEventScanStream(IObservable<PartyInfoAction> actionsStream) => actionsStream.Scan(
            seed: ImmutableDictionary<ChatId, ResponseConversationInfo>.Empty, 
            accumulator: (acc, upd) =>
            {
                var oldCount = acc.Count;
                // Adding a chat that is already cached replaces its entry, so repeated updates
                // never duplicate keys.
                if (upd is PartyInfoAction.AddOrUpdate add)
                    acc = acc.AddOrReplace(new ChatId(add.PartyInfo.Conversation.IdConversation), add.PartyInfo);
                else if (upd is PartyInfoAction.Delete delete)
                    acc = acc.Remove(delete.ChatId);
                else
                    throw new ArgumentException("Unknown PartyInfoAction subtype");

                // Logs only when the count changes, so plain updates stay quiet.
                if (oldCount != acc.Count)
                    _logger.Verbose("Cached {ChatsCount} chat(s)", acc.Count);

                return acc;
            })
        .Replay(1)
        .RefCount();
    
    /// <summary>
    /// The private constructor limits subtypes to the two nested records, which the scan relies on.
    /// </summary>
    private abstract record PartyInfoAction
    {
        private PartyInfoAction()
        {
        }

        public sealed record AddOrUpdate(ResponseConversationInfo PartyInfo) : PartyInfoAction;

        public sealed record Delete(ChatId ChatId) : PartyInfoAction;
    }

    private IObservable<ChatId> CreateChatInvalidationStream(IMyPhoneSession session, 
        IObservable<ImmutableDictionary<ChatId, ResponseConversationInfo>> chatListStream)
    {
        // Rebuilt only when the own number really changes, because contacts are converted relative
        // to it.
        return session.State.MyInfoStream
            .Select(myInfo => myInfo.Number)
            .DistinctUntilChanged()
            .SwitchMap(myNumber => chatListStream.SwitchMap(chatList => Observable.Merge(
                CreateContactUpdatesStream(chatList, myNumber,
                    titleAndDepartmentSupport: session.Capabilities.ContactTitleAndDepartmentSupport,
                    useVoicemailAvailability: session.Capabilities.UseVoicemailAvailability,
                    profileGuid: session.ProfileGuid))));
    }

    private IEnumerable<IObservable<ChatId>> CreateContactUpdatesStream(
        ImmutableDictionary<ChatId, ResponseConversationInfo> chatList,
        string myNumber, bool titleAndDepartmentSupport, bool useVoicemailAvailability, string profileGuid)
    {
        return (
            from chatResponseKeyValue in chatList
            select
                from appContact in chatResponseKeyValue.Value.Conversation.Recipients
                    .Select(recipient =>
                    {
                        // Only recipients that carry a contact and are users, remote users or have
                        // a nonzero id are watched for updates.
                        var condition = recipient.Recipient.Contact != null &&
                                        (recipient.Recipient.Contact.ContactType is MyPhone.Notifications.ContactType.LocalUser or MyPhone.Notifications.ContactType.BridgeExtension 
                                         || recipient.Recipient.Contact.Id != 0);

                        return condition
                            ? Contact.Convert(recipient.Recipient.Contact!, profileGuid, titleAndDepartmentSupport,
                                useVoicemailAvailability, myNumber: myNumber)
                            : null;
                    })
                    .Where(contact => contact != null)
                    .Select(contact => contact!)
                    .Distinct()
                select _contactService.ContactUpdateStream(appContact, fetchOnStart: false)
                    .Select(_ => chatResponseKeyValue.Key))
            .SelectMany(x => x);
    }

    /// <summary> Observable for <see cref="ResponseConversationInfo"/> which owns chats <paramref name="chatId"/> or requests any ways. </summary>
    public IObservable<ChatPartyInfo> GetChatPartyInfoStream(ChatId chatId)
    {
        // Takes one snapshot on the main scheduler to decide: a cached chat streams straight from
        // the cache, an unknown one is fetched once through the multiplexer, pushed into the
        // cache, and then streamed from the cache like any other.
        return _chatsStream.Take(1).ObserveOn(_schedulerProvider.Main).SwitchMap(chats =>
        {
            // Skips snapshots where the chat is absent, so after a delete or invalidation the
            // stream goes silent instead of emitting null.
            var chatStream = _chatsStream.SelectNotNull(b => b.GetValueOrDefault(chatId)?.Conversation);
            if (chats.ContainsKey(chatId))
                return chatStream;

            return _multiplexer.Request(chatId)
                .Do(chatInfo => _requestedSubj.OnNext(chatInfo))
                .SwitchMap(_ => chatStream);
        });
    }

    public void Dispose()
    {
        _subscriptions.Dispose();
        _requestedSubj.Dispose();
    }
}
