/*
 * Turns one stream of GenericMessage updates into live session state. Each kind of message part is
 * filtered out of that stream and either folded with Scan and Merge into a replayed latest-value
 * stream, or pushed into a registry. Groups, my-info, parkings, IVR and queue parts reach the
 * groups, connections and queues registries on schedulerProvider.Single. The registries' outputs
 * are exposed as extension, bridge and connection views. Every pipeline starts in the constructor
 * and stays connected until Dispose releases the shared CompositeDisposable.
 */
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone.State.Queues;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using DynamicData;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using Serilog;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.Json;

namespace _talraNo.Data.Network.MyPhone.State;

public sealed class MyPhoneSessionState : IDisposable {
    private readonly Serilog.ILogger _logger;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly GroupsRegistry _groupsRegistry;
    private readonly ConnectionsRegistry _connectionsRegistry;
    /// <summary>
    /// Collects every subscription, Connect handle and cache opened in the constructor, so that
    /// Dispose tears them all down together.
    /// </summary>
    private readonly CompositeDisposable _subscriptions = new();

    public MyPhoneSessionState(ILoggerFactory loggerFactory, IObservable<GenericMessage> updatesStream, ISchedulerProvider schedulerProvider, IFwProfileParser fwProfileParser, IAsserts asserts) {
        _logger = loggerFactory.Get<MyPhoneSessionState>();
        _groupsRegistry = new GroupsRegistry(asserts, fwProfileParser);
        _schedulerProvider = schedulerProvider;
        _connectionsRegistry = new ConnectionsRegistry(loggerFactory, asserts);
        QueuesRegistry = new QueuesRegistry();

        // Each pipeline below subscribes to updatesStream on its own. This one only logs the id of
        // every incoming message.
        updatesStream
            .Subscribe(gm => _logger.Verbose("Got GM {GenericMessageId}", gm.MessageId))
            .DisposeWith(_subscriptions);

        // Replay(1) followed by Connect makes this stream hot. Updates are folded from
        // construction onward, and a late subscriber first receives the latest merged
        // MyExtensionInfo.
        MyInfoStream = updatesStream
            .Where(gm => gm.MyInfo != null)
            .Select(gm => gm.MyInfo!)
            .Scan(new MyExtensionInfo(), (state, update) => {
                // While the accumulated state's Action is NoUpdates, only a FullUpdate is merged;
                // any other update leaves the state unchanged.
                if (state.Action == ActionType.NoUpdates && update.Action != ActionType.FullUpdate)
                    return state;
                return state.Merge(update);
            })
            .Do(myInfo => {
                // Serialization runs only when verbose logging is on. The password and
                // provisioning link are masked in the logged text only, and myInfo itself is left
                // as is.
                if (_logger.IsEnabled(Serilog.Events.LogEventLevel.Verbose)) {
                    var data = JsonSerializer.Serialize(myInfo) ?? string.Empty;
                    if (myInfo.DeskphonePassword.IsNotEmpty()) {
                        data = data.ReplaceSafe(myInfo.DeskphonePassword, "***");
                    }
                    if (myInfo.ProvLink.IsNotEmpty()) {
                        data = data.ReplaceSafe(myInfo.ProvLink, "***");
                    }
                    _logger.Verbose("MyInfo - {MyInfo}", data);
                }
            })
            .Replay(1);
        MyInfoStream.Connect().DisposeWith(_subscriptions);

        // The groups registry is updated before the connections registry receives the same groups.
        // Both run on the Single scheduler rather than on the producer's thread.
        updatesStream
            .ObserveOn(schedulerProvider.Single)
            .Where(gm => gm.GroupsInfo != null)
            .Do(groups => {
                _logger.Verbose("Groups update - {@Groups}", groups);
                _groupsRegistry.Update(groups.GroupsInfo!);
                _connectionsRegistry.OnGroups(groups.GroupsInfo!);
            })
            .Subscribe()
            .DisposeWith(_subscriptions);

        ExtensionsStream = _groupsRegistry.AllExtensionsStream;
        // This empty subscription is held until Dispose, so the extensions stream stays subscribed
        // even with no outside observers. The bridges stream below is kept subscribed the same
        // way.
        ExtensionsStream.Subscribe().DisposeWith(_subscriptions);
        GroupsRegistry = _groupsRegistry;

        BridgesInfoStream = _groupsRegistry.BridgesInfoStream;
        _groupsRegistry.BridgesInfoStream.Subscribe().DisposeWith(_subscriptions);

        SystemParametersStream = updatesStream
            .Where(gm => gm.SystemParameters != null)
            .Select(gm => gm.SystemParameters!)
            .Scan(new ResponseSystemParameters(), (state, update) => state.Merge(update))
            .Do(@params => _logger.Verbose("SystemParameters - {@SystemParameters}", @params))
            .Replay(1);
        SystemParametersStream.Connect().DisposeWith(_subscriptions);

        ConferencesStream = updatesStream
            .Where(gm => gm.ActiveConferences != null)
            .Select(gm => gm.ActiveConferences!)
            .Scan(new Conferences(), (state, update) => state.Merge(update))
            .Replay(1);
        ConferencesStream.Connect().DisposeWith(_subscriptions);

        QueuesStream = updatesStream
            .Where(gm => gm.QueuesInfo != null)
            .Select(gm => gm.QueuesInfo!)
            .Scan(new global::MyPhone.Notifications.Queues(), (state, update) => state.Merge(update))
            .Replay(1);
        QueuesStream.Connect().DisposeWith(_subscriptions);

        ParkingsStream = updatesStream
            .Where(gm => gm.ParkingsInfo != null)
            .Select(gm => gm.ParkingsInfo!)
            .Scan(new global::MyPhone.Notifications.Parkings(), (state, update) => state.Merge(update))
            .Do(@params => _logger.Verbose("Parkings - {@Parkings}", @params))
            .Replay(1);
        ParkingsStream.Connect().DisposeWith(_subscriptions);

        // StartWith emits an empty ResponseAvailableProviders first, so subscribers get a value
        // before any provider message arrives. Unlike the other streams, the raw update is logged
        // before merging.
        ChatProvidersStream = updatesStream.SelectNotNull(gm => gm.MyProviders)
            .Do(providers => _logger.Verbose("Chat providers update - {@MyPhoneChatProviders}", providers))
            .Scan(new ResponseAvailableProviders(), (state, update) => state.Merge(update))
            .StartWith(new ResponseAvailableProviders())
            .Replay(1);
        ChatProvidersStream.Connect().DisposeWith(_subscriptions);

        // Publish has no replay, so contact changes are not cached and a subscriber misses events
        // raised before it subscribed.
        ContactUpdateStream = updatesStream.Where(gm => gm.ContactChangedEvent != null)
            .Select(gm => gm.ContactChangedEvent!)
            .Do(updatedContact => _logger.Verbose("Update of the contact - {@Contact}", updatedContact))
            .Publish();
        ContactUpdateStream.Connect().DisposeWith(_subscriptions);

        LocalConnections = _connectionsRegistry.LcCache;

        // Combines local connections and queue connections into one int-keyed cache. The cache is
        // disposed together with the session.
        AllConnections = _connectionsRegistry.LcCache.Connect()
            .MergeChangeSets(QueuesRegistry.LcCache.Connect())
            .AsObservableCache()
            .DisposeWith(_subscriptions);

        // My-info updates also reach ConnectionsRegistry raw, apart from the Scan in MyInfoStream.
        // The registry therefore sees updates that MyInfoStream ignores while its state is
        // NoUpdates.
        updatesStream
            .ObserveOn(_schedulerProvider.Single)
            .Where(gm => gm.MyInfo != null)
            .Select(gm => gm.MyInfo!)
            .Subscribe(_connectionsRegistry.OnMyInfo)
            .DisposeWith(_subscriptions);

        updatesStream
            .ObserveOn(_schedulerProvider.Single)
            .Where(gm => gm.ParkingsInfo != null)
            .Select(gm => gm.ParkingsInfo!)
            .Do(parkingUpdate => _logger.Verbose("Parkings update - {@ParkingsUpdate}", parkingUpdate))
            .Subscribe(_connectionsRegistry.OnParking)
            .DisposeWith(_subscriptions);

        updatesStream
            .ObserveOn(_schedulerProvider.Single)
            .Where(gm => gm.IVRsInfo != null)
            .Select(gm => gm.IVRsInfo!)
            .Subscribe(_connectionsRegistry.OnIvr)
            .DisposeWith(_subscriptions);

        // Queue updates feed both the merged QueuesStream and, raw and on Single, QueuesRegistry.
        updatesStream
            .ObserveOn(_schedulerProvider.Single)
            .Where(gm => gm.QueuesInfo != null)
            .Select(gm => gm.QueuesInfo!)
            .Do(queuesInfo => _logger.Verbose("Queues update - {@QueuesUpdate}", queuesInfo))
            .Subscribe(QueuesRegistry.OnUpdate)
            .DisposeWith(_subscriptions);
    }

    public QueuesRegistry QueuesRegistry { get; }

    public GroupsRegistry GroupsRegistry { get; }

    public IObservable<MyExtensionInfo> MyInfoStream { get; }

    public IObservable<ResponseSystemParameters> SystemParametersStream { get; }

    public IObservable<Conferences> ConferencesStream { get; }

    public IObservable<global::MyPhone.Notifications.Queues> QueuesStream { get; }

    public IObservable<global::MyPhone.Notifications.Parkings> ParkingsStream { get; }

    public IObservable<ReadOnlyList<Extension>> ExtensionsStream { get; }

    public IObservable<ReadOnlyList<BridgeInfo>> BridgesInfoStream { get; }

    public IObservable<ResponseContactChanged> ContactUpdateStream { get; }

    public IObservableCache<LocConnection, int> LocalConnections { get; }

    public IObservableCache<LocConnection, int> AllConnections { get; }

    public IObservable<ResponseAvailableProviders> ChatProvidersStream { get; }

    /// <summary>
    /// Each call builds a new pipeline: the registry lookup is subscribed on Single and delivered
    /// on Main. Replay(1).RefCount shares one upstream subscription among concurrent subscribers
    /// and drops it when none remain.
    /// </summary>
    public IObservable<string> GetBridgePrefix(string bridgeNumber) {
        return _groupsRegistry.GetBridgePrefix(bridgeNumber)
            .SubscribeOn(_schedulerProvider.Single)
            .ObserveOn(_schedulerProvider.Main)
            .Replay(1).RefCount();
    }

    /// <summary>
    /// After this, the replayed streams stop receiving updates and the registries are no longer
    /// fed.
    /// </summary>
    public void Dispose() {
        _subscriptions.Dispose();
    }
}
