/*
 * Keeps a keyed cache of active calls for the panel, built from the active profile, that profile's
 * connected phone session and the panel's selected navigation item. Nested SwitchMap stages
 * rebuild the connection stream whenever any of those three changes, and each stage clears the
 * cache on the single scheduler before the new stream fills it. Connections are grouped by a call
 * id, so one ACall is built for each group rather than for each connection. Consumers read the
 * read-only ActiveCalls cache and dispose the handler to end the pipeline.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Panel;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using DynamicData;
using DynamicData.Kernel;

namespace _talraNo.Data.Panel;

/// <summary>
/// Picks which calls the panel shows. The types are records, so QueueCalls instances with the same
/// id compare equal.
/// </summary>
public interface IMode
{
    public static readonly IMode All = new AllCalls();
    public static readonly AllQueueCalls AllQueues = new();
    public static readonly NoCalls Empty = new();
    public sealed record AllCalls : IMode;
    public sealed record NoCalls : IMode;
    public sealed record AllQueueCalls : IMode;
    public sealed record QueueCalls(int QueueId) : IMode;
}

public sealed class ActiveCallsHandler : IDisposable
{
    private readonly Serilog.ILogger _logger;

    private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

    /// <summary>
    /// Keyed by ACall.Id. It is the only cache the pipeline writes to, through PopulateInto.
    /// </summary>
    private readonly SourceCache<ACall, string> _acalls = new SourceCache<ACall, string>(x => x.Id);

    public ActiveCallsHandler(
        IProfileRegistry profileRegistry,
        IMyPhoneManager myphoneManager,
        ILocalizationService localizationService,
        ISchedulerProvider schedulerProvider,
        LcResolveService lcResolveService,
        IPanelNavigationManager panelNavigationManager,
        IAsserts asserts,
        ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.Get<ActiveCallsHandler>();

        // A null selection maps to Empty, and an unknown destination throws inside Select, which
        // errors this stream. Replay(1).RefCount() shares one upstream subscription and hands each
        // new session subscriber the latest mode at once, so a reconnect does not wait for the
        // next navigation change.
        IObservable<IMode> modeStream = panelNavigationManager.SelectedNavigationItemStream
            .Select(selectedItem =>
            {
                if (selectedItem is null) return IMode.Empty;
                switch (selectedItem.Destination)
                {
                    case PanelNavigationDestination.All:
                        return IMode.All;
                    case PanelNavigationDestination.AllQueue:
                        return IMode.AllQueues;
                    case PanelNavigationDestination.SpecificQueue:
                        return new IMode.QueueCalls(selectedItem.Id);
                    default: throw new NotImplementedException(
                        $"Unknown PanelNavigationDestination `{selectedItem.Destination}`");
                }
            })
            .Replay(1)
            .RefCount();

        _subscriptions.Add(profileRegistry.GetActiveProfileStreamGuid()
            .ObserveOn(schedulerProvider.Single)
            .SwitchMap<string?, IChangeSet<ACall, string>>(profileGuid =>
            {
                // With no active profile, the inner stream is empty and the previous one is
                // dropped by SwitchMap.
                if (profileGuid is null)
                {
                    asserts.AssertSingleThread();
                    // Unsubscribing the old inner stream sends no removals to PopulateInto, so its
                    // entries would stay in the cache without this explicit Clear.
                    _acalls.Clear();
                    return Observable.Empty<IChangeSet<ACall, string>>();
                }

                return myphoneManager.ConnectedSessionOrNullStream(profileGuid)
                    .ObserveOn(schedulerProvider.Single)
                    .SwitchMap<IMyPhoneSession?, IChangeSet<ACall, string>>(session =>
                    {
                        if (session is null)
                        {
                            asserts.AssertSingleThread();
                            _acalls.Clear();
                            return Observable.Empty<IChangeSet<ACall, string>>();
                        }

                        return modeStream
                            .ObserveOn(schedulerProvider.Single)
                            .SwitchMap<IMode, IChangeSet<ACall, string>>(mode =>
                            {
                                // Each mode change restarts the connection stream. Clearing first
                                // drops entries shown for the previous mode before the new mode's
                                // connections arrive.
                                asserts.AssertSingleThread();
                                _acalls.Clear();

                                // Each connection is paired with ACall.GetId and grouped by that
                                // id. For example, connections 5 and 7 that both yield id "x" form
                                // one group, which becomes a single ACall "x". DisposeMany
                                // disposes each ACall once it leaves the stream.
                                return GetConnectionsStream(session, mode)
                                    .Transform(lc => (id: ACall.GetId(lc), lc))
                                    .Group(lcid => lcid.id)
                                    .Transform((IGroup<(string id, LocConnection lc), int, string> lcGroupped) =>
                                    {
                                        asserts.AssertSingleThread();
                                        return new ACall(
                                            profileGuid,
                                            lcResolveService,
                                            localizationService,
                                            schedulerProvider,
                                            asserts,
                                            lcGroupped);
                                    })
                                    .DisposeMany();
                            });
                    });
            })
            .PopulateInto(_acalls));

        // Exposes a read-only view, so callers cannot write into _acalls.
        ActiveCalls = _acalls.AsObservableCache();
    }

    public IObservableCache<ACall, string> ActiveCalls { get; }

    public void Dispose()
    {
        _subscriptions.Dispose();
    }

    private IObservable<IChangeSet<LocConnection, int>> GetConnectionsStream(
        IMyPhoneSession myPhoneSession,
        IMode mode)
    {
        // NoCalls emits one empty change set, so downstream receives a single emission that
        // carries no items.
        switch (mode)
        {
            case IMode.AllCalls:
                return CreateAllCallsStream(myPhoneSession);
            case IMode.AllQueueCalls:
                return CreateQueueCallsStream(myPhoneSession);
            case IMode.QueueCalls { QueueId: var queueId }:
                return CreateQueueCallsStream(myPhoneSession, queueId);
            case IMode.NoCalls:
                return Observable.Return(new ChangeSet<LocConnection, int>());
            default: throw new NotImplementedException();
        }
    }

    private IObservable<IChangeSet<LocConnection, int>> CreateQueueCallsStream(
        IMyPhoneSession session)
    {
        // MergeManyChangeSets follows queues as they are added or removed and merges every queue's
        // connections into one stream.
        return session.State.QueuesRegistry.Queues
            .Connect()
            .MergeManyChangeSets(queue => queue.AllConnections.Connect())
            .Do(changes => _logger.Debug("All queue connections - {@QueueCallsChanges}", changes));
    }

    private IObservable<IChangeSet<LocConnection, int>> CreateQueueCallsStream(
        IMyPhoneSession session,
        int queueId)
    {
        // WatchValue emits the queue with this id each time it is set. SwitchMap then moves the
        // subscription to that queue's connections, and nothing emits while the id is absent.
        return session.State.QueuesRegistry.Queues
            .WatchValue(queueId)
            .SwitchMap(queue => queue.AllConnections.Connect())
            .Do(changes => _logger.Debug("Queue #{QueueId} connections - {@QueueCallsChanges}", queueId, changes));
    }

    private IObservable<IChangeSet<LocConnection, int>> CreateAllCallsStream(
        IMyPhoneSession session)
    {
        var queuesConnections = session.State.QueuesRegistry.Queues
            .Connect()
            .MergeManyChangeSets(queue => queue.AllConnections.Connect())
            .Do(changes => _logger.Debug("All queue connections - {@QueueCallsChanges}", changes));

        // All calls means the session's local connections merged with the connections of every
        // queue.
        return session.State.LocalConnections
            .Connect()
            .MergeChangeSets(queuesConnections);
    }
}
