/*
 * Turns one stream of protocol GenericMessages into per-session state. Each kind of payload (my
 * info, groups, system parameters, conferences, queues, parkings, chat providers, contact changes,
 * IVRs) is filtered out of updatesStream. It is then either folded into accumulated state with
 * Scan and Merge and replayed to late subscribers, or pushed into the groups, connections, queues
 * and voicemails registries. Registry updates for groups, my info, parkings, IVRs and queues are
 * observed on the single scheduler, so those registries are changed from one scheduler only.
 * Connected streams, subscriptions and child registries are collected in one CompositeDisposable,
 * so Dispose tears them down together.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using ReactiveUI;
using Serilog;
using Serilog.Events;
using _talraNo.Data.Network.MyPhone.State.Queues;
using _talraNo.Telephony;
using ContactChanged = MyPhone.Notifications.ResponseContactChanged;
using IVRs = MyPhone.Notifications.IVRs;
using _talraNo.Data.Conferences;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;

namespace _talraNo.Data.Network.MyPhone.State;

/// <summary>
/// Unique to each login. Holds an MP protocol state of the session and all Observable streams based on it.
/// Disposal of this object disposes all subscriptions on underlying streams. 
/// </summary>
public sealed class MyPhoneSessionState: IDisposable
{
    /// <summary>
    /// Owns the subscriptions, replay connections, counter and voicemails registry created in the
    /// constructor, and is also handed to GroupsRegistry. Dispose releases all of them at once.
    /// </summary>
    private readonly CompositeDisposable _subscriptions = new();

    private readonly InstanceCounter<MyPhoneSessionState> _counter = new();
    private readonly ILogger _logger;
    private readonly ISchedulerProvider _schedulerProvider;

    private readonly GroupsRegistry _groupsRegistry;
    private readonly ConnectionsRegistry _connectionsRegistry;

    public MyPhoneSessionState(
        IMyPhoneSession session,
        ILoggerFactory loggerFactory,
        IObservable<GenericMessage> updatesStream,
        ISchedulerProvider schedulerProvider,
        IFwProfileParser fwProfileParser,
        IAsserts asserts,
        MyPhoneCapabilities capabilities)
    {
        // Registered first so the instance counter is disposed along with everything added after
        // it.
        _counter.DisposeWith(_subscriptions);

        // The counter instance is passed to GetForInstance to obtain this session's logger.
        _logger = loggerFactory.GetForInstance(_counter);
        // The shared composite is passed in, so whatever the groups registry registers there ends
        // when this session is disposed.
        _groupsRegistry = new GroupsRegistry(schedulerProvider, asserts, fwProfileParser, capabilities.UseVoicemailAvailability, _subscriptions);
        _schedulerProvider = schedulerProvider;
        _connectionsRegistry = new ConnectionsRegistry(loggerFactory, asserts);
        QueuesRegistry = new QueuesRegistry();

        // Logs the name and id of every incoming message at verbose level, independent of the
        // filtered pipelines below.
        updatesStream.Subscribe(gm => _logger.Verbose("Got GM {MessageName} [{GenericMessageId}]", gm.GetMsgName(), gm.MessageId)).DisposeWith(_subscriptions);
        // The seed is null, and partial updates are ignored until a FullUpdate arrives. Example:
        // Updated, Updated, FullUpdate yields null, null, then a new MyExtensionInfo merged with
        // the full update. Later partial updates merge into that object, and WhereNotNull hides
        // the null states.
        var myInfoStream = updatesStream.Where(gm => gm.MyInfo != null).Select(gm => gm.MyInfo!)
                                    .Scan((MyExtensionInfo?)null, (state, update) =>
                                              state is null && update.Action != ActionType.FullUpdate ? null : (state ?? new MyExtensionInfo()).Merge(update))
                                    .WhereNotNull()
                                    .Do(myInfo =>
                                    {
                                        // Returns early so the JSON serialization and masking
                                        // below cost nothing when verbose logging is off.
                                        if (!_logger.IsEnabled(LogEventLevel.Verbose))
                                            return;
                                        var myInfoStr = myInfo.ToJson();
                                        // Masks the deskphone password and provisioning link in
                                        // the logged text only. The emitted object is left
                                        // unchanged.
                                        if (myInfo.DeskphonePassword.IsNotEmpty())
                                            myInfoStr = myInfoStr.ReplaceSafe(myInfo.DeskphonePassword, "***");
                                        if (myInfo.ProvLink.IsNotEmpty())
                                            myInfoStr = myInfoStr.ReplaceSafe(myInfo.ProvLink, "***");
                                        _logger.Verbose("MyInfo - {MyInfo}", myInfoStr);
                                    })
                                    .Replay(bufferSize: 1);
        // Connecting at once makes the replay hot, so state accumulates even with no subscribers
        // and a late subscriber gets the latest merged value.
        myInfoStream.Connect().DisposeWith(_subscriptions);
        MyInfoStream = myInfoStream;

        this.VoicemailsRegistry = new VoicemailsRegistry().DisposeWith(_subscriptions);
        // Voicemails are updated from each raw MyInfo update, not from the merged state, and on
        // the thread updatesStream emits on.
        updatesStream
            .Where(gm => gm.MyInfo != null)
            .Subscribe(gm => { this.VoicemailsRegistry.Update(gm.MyInfo!); })
            .DisposeWith(_subscriptions);

       

        // Groups are merged into the groups registry before the connections registry sees them, so
        // the connections registry is notified after the merge.
        updatesStream.ObserveOn(schedulerProvider.Single)
                     .Where(gm => gm.GroupsInfo != null)
                     .Do(groups =>
                     {
                         _logger.DumpProto("Groups update", groups);
                         _groupsRegistry.Merge(groups.GroupsInfo!);
                         _connectionsRegistry.OnGroups(groups.GroupsInfo!);
                     })
                     .Subscribe()
                     .DisposeWith(_subscriptions);
        ExtensionsStream = _groupsRegistry.AllExtensionsStream;
        // Subscribes with no handler so the extensions stream has a subscriber for the whole
        // session.
        ExtensionsStream.Subscribe().DisposeWith(_subscriptions);
        GroupsRegistry = _groupsRegistry;

        BridgesInfoStream = _groupsRegistry.BridgesInfoStream;
        // The same empty subscription is used for the bridges stream.
        _groupsRegistry.BridgesInfoStream.Subscribe().DisposeWith(_subscriptions);
        

        // Unlike MyInfo, the seed is an empty ResponseSystemParameters, so partial updates merge
        // into it even before any full update.
        var systemParametersStream = updatesStream.Where(gm => gm.SystemParameters != null)
                                              .Select(gm => gm.SystemParameters)
                                              .Scan(new ResponseSystemParameters(), (state, update) => state.Merge(update)!)
                                              .Do(sysParams => _logger.DumpProto("SystemParameters state", sysParams))
                                              .Replay(bufferSize: 1);
        systemParametersStream.Connect().DisposeWith(_subscriptions);
        SystemParametersStream = systemParametersStream;

        // Conferences, queues and parkings below follow the same pattern: an empty seed, merge
        // each update, log the merged state, then replay the latest value.
        var conferencesStream = updatesStream.Where(gm => gm.ActiveConferences != null)
                                         .Select(gm => gm.ActiveConferences)
                                         .Scan(new global::MyPhone.Notifications.Conferences(), (state, update) => state.Merge(update)!)
                                         .Do(confState => _logger.DumpProto("Conferences state", confState))
                                         .Replay(bufferSize: 1);
        conferencesStream.Connect().DisposeWith(_subscriptions);
        ConferencesStream = conferencesStream;

        var queuesStream = updatesStream.Where(gm => gm.QueuesInfo != null)
                                    .Select(gm => gm.QueuesInfo)
                                    .Scan(new global::MyPhone.Notifications.Queues(), (state, update) => state.Merge(update)!)
                                    .Do(queuesState => _logger.DumpProto("Queues state", queuesState))
                                    .Replay(bufferSize: 1);
        queuesStream.Connect().DisposeWith(_subscriptions);
        QueuesStream = queuesStream;

        var parkingsStream = updatesStream.Where(gm => gm.ParkingsInfo != null)
                                      .Select(gm => gm.ParkingsInfo)
                                      .Scan(new Parkings(), (state, update) => state.Merge(update)!)
                                      .Do(parkingState => _logger.DumpProto("Parking state", parkingState))
                                      .Replay(bufferSize: 1);
        parkingsStream.Connect().DisposeWith(_subscriptions);
        ParkingsStream = parkingsStream;

        // StartWith is placed after Scan, so subscribers first get an empty providers object
        // before any providers message has arrived.
        var chatProvidersStream = updatesStream.SelectNotNull(gm => gm.MyProviders)
                                           .Scan(new ResponseAvailableProviders(), (state, update) => state.Merge(update)!)
                                           .StartWith(new ResponseAvailableProviders())
                                           .Do(providers => _logger.DumpProto("Chat providers state", providers))
                                           .Replay(bufferSize: 1);
        chatProvidersStream.Connect().DisposeWith(_subscriptions);
        ChatProvidersStream = chatProvidersStream;

        // Publish without replay makes contact changes plain events: a subscriber only sees
        // changes that arrive after it subscribes.
        var contactUpdateStream = updatesStream
                             .Where(gm => gm.ContactChangedEvent != null)
                             .Select(gm => gm.ContactChangedEvent!)
                             .Do(updatedContact => _logger.DumpProto("Contact update", updatedContact))
                             .Publish();
        ContactUpdateStream = contactUpdateStream;
        contactUpdateStream.Connect().DisposeWith(_subscriptions);

        // forward stream to internals
        LocalConnections = _connectionsRegistry.LcCache;

        // Combines the change sets of the local and queue caches into one cache keyed by int. The
        // combined cache is disposed with the session.
        AllConnections = _connectionsRegistry.LcCache.Connect().MergeChangeSets(QueuesRegistry.LcCache.Connect()).AsObservableCache()
                                             .DisposeWith(_subscriptions);

        // The connections registry receives raw MyInfo updates on the single scheduler, in the
        // order they arrive.
        updatesStream.ObserveOn(_schedulerProvider.Single)
                     .Where(gm => gm.MyInfo != null)
                     .Select(gm => gm.MyInfo!)
                     .Subscribe(_connectionsRegistry.OnMyInfo)
                     .DisposeWith(_subscriptions);

        updatesStream.ObserveOn(_schedulerProvider.Single)
                     .Where(gm => gm.ParkingsInfo != null)
                     .Select(gm => gm.ParkingsInfo!)
                     .Do(parkingUpdate => _logger.DumpProto("Parking update", parkingUpdate))
                     .Subscribe(_connectionsRegistry.OnParking)
                     .DisposeWith(_subscriptions);

        updatesStream.ObserveOn(_schedulerProvider.Single)
                     .Where(gm => gm.IVRsInfo != null)
                     .Select(gm => gm.IVRsInfo!)
                     .Do(ivrUpdate => _logger.DumpProto("IVR update", ivrUpdate))
                     .Subscribe(_connectionsRegistry.OnIvr)
                     .DisposeWith(_subscriptions);

        // The queues registry is fed the raw QueuesInfo updates, while QueuesStream above replays
        // the merged queue state.
        updatesStream.ObserveOn(_schedulerProvider.Single)
                     .Where(gm => gm.QueuesInfo != null)
                     .Select(gm => gm.QueuesInfo!)
                     .Do(queuesInfo => _logger.DumpProto("Queues update", queuesInfo))
                     .Subscribe(QueuesRegistry.OnUpdate)
                     .DisposeWith(_subscriptions);

        // Only Updated conference messages that have items are considered. Each item that
        // IsScheduleUpdate accepts becomes a ScheduleId. Publish().RefCount() shares one upstream
        // subscription while there are subscribers. This stream is not added to the composite, so
        // it stops when its last subscriber leaves.
        ConfScheduleUpdateStream = updatesStream.Where(gm => gm.ActiveConferences?.Items != null && gm.ActiveConferences.Action == ActionType.Updated)
                                                .SelectMany(gm => gm.ActiveConferences!.Items.Where(IsScheduleUpdate)
                                                                    .Select(conf => new ScheduleId(conf.ScheduleID)))
                                                .Publish()
                                                .RefCount();
    }

    public QueuesRegistry QueuesRegistry { get; }

    public GroupsRegistry GroupsRegistry { get; }

    public VoicemailsRegistry VoicemailsRegistry { get; }

    public bool VoicemailsReceived { get; }

    /// <summary>
    /// Emits only after the first FullUpdate, then a merged state for every later MyInfo update.
    /// </summary>
    public IObservable<MyExtensionInfo?> MyInfoStream { get; }

    public IObservable<ResponseSystemParameters?> SystemParametersStream { get; }

    public IObservable<global::MyPhone.Notifications.Conferences?> ConferencesStream { get; }

    public IObservable<global::MyPhone.Notifications.Queues?> QueuesStream { get; }

    public IObservable<Parkings?> ParkingsStream { get; }

    public IObservable<ReadOnlyList<Extension>> ExtensionsStream { get; }

    public IObservable<ReadOnlyList<BridgeInfo>> BridgesInfoStream { get; }

    /// <summary>
    /// Updates of user contact cards
    /// </summary>
    public IObservable<ContactChanged?> ContactUpdateStream { get; }

    /// <summary>
    /// Stream of local connections (excludes queues)
    /// </summary>
    public IObservableCache<LocConnection, int> LocalConnections { get; }

    /// <summary>
    /// Stream of all connections (includes queues)
    /// </summary>
    public IObservableCache<LocConnection, int> AllConnections { get; }

    public IObservable<ResponseAvailableProviders?> ChatProvidersStream { get; }

    /// <summary>
    /// Fires only for conference changes that carry nothing but a schedule id.
    /// </summary>
    public IObservable<ScheduleId> ConfScheduleUpdateStream { get; }

    /// <summary>
    /// Each call builds a new pipeline: the lookup is subscribed on the single scheduler and
    /// results are delivered on Main. Replay(1).RefCount() lets the caller's subscribers share one
    /// lookup and its latest value while at least one is subscribed.
    /// </summary>
    public IObservable<string> GetBridgePrefix(string bridgeNumber)
    {
        return _groupsRegistry
               .GetBridgePrefix(bridgeNumber)
               .SubscribeOn(_schedulerProvider.Single)
               .ObserveOn(_schedulerProvider.Main)
               .Replay(bufferSize: 1)
               .RefCount();
    }

    /// <summary>
    /// Disposes the composite, which ends the replay connections, subscriptions, counter and
    /// voicemails registry it holds.
    /// </summary>
    public void Dispose() => _subscriptions.Dispose();

    private static bool IsScheduleUpdate(ConferenceState confStateUpdate)
    {
        // Returns true only for an Updated change that serializes ScheduleID and no other listed
        // field, with no participant lists. Example: an update that sets both ScheduleID and Name
        // fails on the Name check and returns false.
        return confStateUpdate.Action == ActionType.Updated &&
            confStateUpdate.ShouldSerializeScheduleID() &&
            !confStateUpdate.ShouldSerializeCancelled() &&
            !confStateUpdate.ShouldSerializeDescription() &&
            !confStateUpdate.ShouldSerializeDisableUserInteractions() &&
            !confStateUpdate.ShouldSerializeEndAt() &&
            !confStateUpdate.ShouldSerializeIsActive() &&
            !confStateUpdate.ShouldSerializeIsScheduled() &&
            !confStateUpdate.ShouldSerializeName() &&
            !confStateUpdate.ShouldSerializePinCode() &&
            !confStateUpdate.ShouldSerializeStartAt() &&
            !confStateUpdate.ShouldSerializeType() &&
            !confStateUpdate.ShouldSerializeOwnedBy() &&
            confStateUpdate.Participants == null &&
            confStateUpdate.webMeetingParticipants == null;
    }
}
