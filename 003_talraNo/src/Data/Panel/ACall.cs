/*
 * Turns one group of local connections that share an ACallId into a live display item and, on
 * request, into a menu of call actions. The constructor subscribes to the group's cache. Convert
 * collapses each snapshot of connections into one chosen leg, and ConvertToItem resolves that
 * leg's party names into the item; the latest item is replayed to late subscribers. GetCallActions
 * is pulled on demand: it takes one snapshot of session info, fetches each leg's capabilities,
 * resolves names and folds every leg's actions into one ActiveCallActions. Convert writes the
 * queue flag and name fields that item building later reads, and resolved results are observed on
 * the single scheduler where thread asserts run.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Panel.Helpers;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Telephony;
using DynamicData;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using ReactiveUI;
using Serilog;

namespace _talraNo.Data.Panel;

public sealed class ACall : ReactiveObject, IDisposable
{
    /// <summary>
    /// Handed to the logger factory so each instance gets its own logger, and disposed together
    /// with the subscriptions.
    /// </summary>
    private readonly InstanceCounter<ACall> _counter = new();
    /// <summary>
    /// Owns the instance counter, the group cache and the replay connection, so Dispose ends all
    /// three together.
    /// </summary>
    private readonly CompositeDisposable _subscriptions = new();
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILocalizationService _localizationService;
    private readonly IAsserts _asserts;
    private readonly LcResolveService _lcResolveService;
    private readonly ICallManager _callManager;
    private readonly ILogger _logger;
    /// <summary>
    /// This call's connections, taken from the group and owned by this object; DataStream,
    /// GetCallActions and its capability requests all read it.
    /// </summary>
    private readonly IObservableCache<(ACallId Id, LocConnection Lc), int> _connections;

    /// <summary>
    /// Written on each Convert pass and read when an item is built. Every connection in the loop
    /// overwrites _isQueueCall, so the last one iterated decides it, while _queueName keeps its
    /// earlier value when no connection involves a queue.
    /// </summary>
    private bool _isQueueCall;
    private string _queueName = string.Empty;

    public ACall(
        string profileGuid,
        LcResolveService lcResolveService,
        ILocalizationService localizationService,
        ISchedulerProvider schedulerProvider,
        IAsserts asserts,
        ICallManager callManager,
        ILoggerFactory loggerFactory,
        IGroup<(ACallId Id, LocConnection Lc), int, ACallId> lcGroupped)
    {
        _logger = loggerFactory.GetForInstance(_counter);
        _schedulerProvider = schedulerProvider;
        _lcResolveService = lcResolveService;
        _localizationService = localizationService;
        _asserts = asserts;
        _callManager = callManager;
        _counter.DisposeWith(_subscriptions);
        ProfileGuid = profileGuid;
        Id = lcGroupped.Key;
        _connections = lcGroupped.Cache;
        _connections.DisposeWith(_subscriptions);

        const int replayBufferSize = 1;

        // Each cache change yields the full current connection list. SwitchMap drops name
        // resolution still pending for an older list, and WhereNotNull discards the cases Convert
        // rejects, so those changes emit nothing new.
        var dataStreamInternal = _connections
            .Connect()
            .Transform(idLc => idLc.Lc)
            .ToCollection()
            .SwitchMap(lcs => Convert(lcs).WhereNotNull())
            .Replay(replayBufferSize);

        // Connecting at once keeps the pipeline running with no subscriber, so a later subscriber
        // immediately gets the most recent item from the one-slot buffer.
        dataStreamInternal.Connect().DisposeWith(_subscriptions);

        DataStream = dataStreamInternal;
    }

    public ACallId Id { get; }
    public string ProfileGuid { get; }
    public IObservable<ActiveCallInfoItem> DataStream { get; }

    /// <summary>
    /// For example, name "Sales" with dn "200" gives "Sales 200: ", and an empty dn gives "Sales:
    /// "; the result is put in front of a party's presentation.
    /// </summary>
    private static string FormatOriginator(string name, string dn)
        => dn.IsNotEmpty() ? $"{name} {dn}: " : $"{name}: ";

    public void Dispose()
    {
        _subscriptions.Dispose();
    }

    /// <summary>
    /// Ringing legs whose originator is a queue get an id that includes the owner's Dn, so each
    /// agent rung for the same queue call forms its own group. For example, call 7 ringing agents
    /// 101 and 102 gives (7, 101) and (7, 102); once a leg is connected it maps to (7, default).
    /// </summary>
    public static ACallId GetId(LocConnection lc)
    {
        return lc.Originator?.Type == NumberType.Queue &&
               lc.ConnectionStatus == LocConnection.Status.Ringing
            ? new ACallId(lc.CallId, lc.Owner.Dn)
            : new ACallId(lc.CallId, default);
    }

    /// <summary>
    /// Picks the one leg to display and the side to present it from. A null result means no item,
    /// and the constructor's WhereNotNull filter drops it.
    /// </summary>
    private IObservable<ActiveCallInfoItem?> Convert(IReadOnlyCollection<LocConnection> connections)
    {
        if (connections.IsEmpty())
        {
            return Observable.Return(default(ActiveCallInfoItem));
        }

        foreach (var lc in connections)
        {
            var hasQueueInOriginator = lc.Originator?.Type == NumberType.Queue;
            _isQueueCall = lc.Owner.Type == NumberType.Queue || hasQueueInOriginator;
            if (lc.Originator != default && hasQueueInOriginator)
            {
                _queueName = $"{lc.Originator.Dn} {lc.Originator.Name}";
            }
            else if (_isQueueCall)
            {
                _queueName = $"{lc.Owner.Dn} {lc.Owner.Name}";
            }
        }

        // With a single leg, IsIncoming decides the side: true presents the other party, false the
        // owner, and null gives no item.
        if (connections.Count == 1)
        {
            var lc = connections.First();
            return lc.IsIncoming == default
                ? Observable.Return(default(ActiveCallInfoItem))
                : ConvertToItem(lc, lc.IsIncoming.Value, connections);
        }

        // Unknown and TryingToTransfer legs are ignored, and the lowest LegId comes first.
        var filtered = connections
            .Where(lc =>
            {
                var status = lc.ConnectionStatus;
                return
                    status != LocConnection.Status.Unknown &&
                    status != LocConnection.Status.TryingToTransfer;
            }).OrderBy(lc => lc.LegId)
            .ToList();

        if (filtered.IsEmpty())
        {
            return Observable.Return(default(ActiveCallInfoItem));
        }

        var item = filtered.First();

        // If the first leg is ringing, a connected leg is shown from its owner's side when one
        // exists; otherwise the ringing leg is shown from its other party's side. Example: leg 1
        // Ringing and leg 2 Connected gives leg 2 with callerIsOtherParty false.
        if (item.ConnectionStatus == LocConnection.Status.Ringing)
        {
            var connectedLc = filtered.FirstOrDefault(lc => lc.ConnectionStatus == LocConnection.Status.Connected);
            return connectedLc == default
                ? ConvertToItem(item, callerIsOtherParty: true, connections)
                : ConvertToItem(connectedLc, callerIsOtherParty: false, connections);
        }

        return ConvertToItem(item, callerIsOtherParty: false, connections);
    }

    /// <summary>
    /// Builds the item from the chosen leg once both parties' names resolve. The queue fields are
    /// read when the selector runs, not when this method is called.
    /// </summary>
    private IObservable<ActiveCallInfoItem?> ConvertToItem(
        LocConnection lc,
        bool callerIsOtherParty,
        IReadOnlyCollection<LocConnection> connections)
    {
        if (lc.ConnectionStatus == LocConnection.Status.Unknown)
        {
            return Observable.Return(default(ActiveCallInfoItem));
        }

        _asserts.AssertSingleThread();
        // CombineLatest waits for both names and builds a new item each time either resolution
        // emits again.
        return ResolveParty(lc.Owner)
            .CombineLatest(
                ResolveParty(lc.Other),
                (ownerPresentation, otherPresentation) =>
                {
                    string presentation;
                    string number;
                    NumberType type;
                    string originator;
                    NumberType otherType;

                    // The chosen side gives presentation, number and type. The opposite side's
                    // name follows any ring group prefix in originator, and its type becomes
                    // otherType.
                    if (callerIsOtherParty)
                    {
                        presentation = otherPresentation;
                        number = lc.Other.Number;
                        type = lc.Other.Type;
                        originator = GetOriginator(lc, connections) + ownerPresentation;
                        otherType = lc.Owner.Type;
                    }
                    else
                    {
                        presentation = ownerPresentation;
                        number = lc.Owner.Number;
                        type = lc.Owner.Type;
                        originator = GetOriginator(lc, connections) + otherPresentation;
                        otherType = lc.Other.Type;
                    }

                    // True only when the opposite side is a queue and some connection is breached;
                    // it is passed as isBreached to both GetState and GetCallDetails.
                    var isWaitingInQueue = otherType == NumberType.Queue && connections.Any(r => r.IsBreached);

                    _asserts.AssertSingleThread();
                    // The start time is AnsweredAt when the call was answered, otherwise
                    // StartedAt.
                    return new ActiveCallInfoItem(
                        Id,
                        ProfileGuid,
                        presentation,
                        number,
                        originator,
                        _isQueueCall,
                        _queueName,
                        lc.AnsweredAt ?? lc.StartedAt,
                        GetCallDetails(type, otherType, lc.Originator?.Type ?? NumberType.None, lc.ConnectionStatus, isWaitingInQueue)
                            .Select(_localizationService.GetString).JoinToString(", "),
                        GetState(lc.ConnectionStatus, otherType == NumberType.Queue, isWaitingInQueue, connections.Count == 1),
                        isWaitingInQueue);
                });
    }

    /// <summary>
    /// Returns null when the cache is empty; otherwise it emits the merged actions of every leg as
    /// seen from the session's own number.
    /// </summary>
    public IObservable<ActiveCallActions?> GetCallActions(
        IMyPhoneSession session,
        ISchedulerProvider schedulerProvider,
        bool pickUpMe)
    {
        _asserts.AssertSingleThread();

        if (_connections.Count == 0)
        {
            return Observable.Return(default(ActiveCallActions));
        }

        // Take(1) on both streams makes the Zip produce exactly one snapshot. hasParkingAccess is
        // true only when the parkings list has items.
        return session.State.MyInfoStream.Take(1)
            .Zip(
                session.State.ParkingsStream.Take(1),
                (myInfo, parkings) => (
                    myNumber: myInfo.Number,
                    allowControlOwnRecordings: myInfo.AllowControlOwnRecordings,
                    hasParkingAccess: parkings?.Items?.IsNotEmpty() == true))
            .ObserveOn(schedulerProvider.Single)
            .SwitchMap(data => _connections.Items.Select(lcid => GetLocConnectionCapabilities(session, lcid.Lc))
                .Zip()
                .SwitchMap(lcs => GetActions(lcs, data.myNumber, data.hasParkingAccess, data.allowControlOwnRecordings, pickUpMe)));
    }

    /// <summary>
    /// Legs owned by this user's own number keep their capabilities. Any other leg gets a copy
    /// whose CapabilitiesSet comes from an access-rights request to the server.
    /// </summary>
    private IObservable<LocConnection> GetLocConnectionCapabilities(IMyPhoneSession session, LocConnection lc)
        => session.State.MyInfoStream
            .Take(1)
            .SwitchMap(myInfo =>
            {
                if (lc.Owner.Dn == myInfo.Number)
                {
                    return Observable.Return(lc);
                }

                var requestAccessRights = new RequestConnectionAccessRights { LocalConnectionId = lc.Id };
                return session.PerformRequest(requestAccessRights.ToGm())
                    .ObserveOn(_schedulerProvider.Single)
                    .Select(gm => lc with { CapabilitiesSet = (LocConnection.Capabilities)gm.ConnectionCapabilityMask.ConnectionCapabilities });
            });

    private IObservable<ActiveCallActions> GetActions(
        IEnumerable<LocConnection> connections,
        string myNumber,
        bool hasParkingAccess,
        bool canControlOwnRec,
        bool pickUpMe)
    {
        // Each leg's owner and other names are resolved once, and the outer Zip waits until every
        // leg has both names.
        return connections
            .Select(lc => _lcResolveService.ResolveParty(ProfileGuid, lc.Owner, _logger)
                .Take(1)
                .Zip(_lcResolveService.ResolveParty(ProfileGuid, lc.Other, _logger)
                        .Take(1),
                    (owner, other) => (resolvedOwner: owner, resolvedOther: other, lc: lc)))
            .Zip()
            .SwitchMap(resolvedConnections => _callManager.AllCallInfoStream
                .Take(1)
                .Select(callInfoList => resolvedConnections.Aggregate(ActiveCallActions.Empty(), (acc, resolvedConnection) =>
                {
                    var actions = LocalConnectionActions(
                        resolvedOwner: resolvedConnection.resolvedOwner,
                        resolvedOther: resolvedConnection.resolvedOther,
                        lc: resolvedConnection.lc,
                        myNumber: myNumber,
                        hasParkingAccess: hasParkingAccess,
                        canControlOwnRec: canControlOwnRec,
                        pickUpMe: pickUpMe,
                        callInfoList);
                    // Folds legs in order: a single-action slot keeps the first non-null action
                    // found, and the list slots are concatenated and re-sorted by owner number.
                    // The stable sort keeps the earlier order for equal numbers.
                    return acc with
                    {
                        Pickup = acc.Pickup ?? actions.Pickup,
                        Divert = acc.Divert ?? actions.Divert,
                        Drop = acc.Drop ?? actions.Drop,
                        Listen = acc.Listen ?? actions.Listen,
                        Whisper = acc.Whisper.Concat(actions.Whisper).OrderBy(x => x.Lc.Owner.Number).ToReadOnlyList(),
                        BargeIn = acc.BargeIn ?? actions.BargeIn,
                        Park = acc.Park.Concat(actions.Park).OrderBy(x => x.Lc.Owner.Number).ToReadOnlyList(),
                        Unpark = acc.Unpark ?? actions.Unpark,
                        Transfer = acc.Transfer.Concat(actions.Transfer).OrderBy(x => x.Lc.Owner.Number).ToReadOnlyList(),
                        AttendedTransfer = acc.AttendedTransfer ?? actions.AttendedTransfer,
                        StartRecording = acc.StartRecording ?? actions.StartRecording,
                        StopRecording = acc.StopRecording ?? actions.StopRecording,
                        QualityReport = acc.QualityReport ?? actions.QualityReport
                    };
                })));
    }

    private sealed record ResolvedLc(string Id, string Owner, string Other, LocConnection Lc);

    /// <summary>
    /// Works out which actions one leg allows from its capability flags, the parties' types and
    /// whether this user is one of the parties.
    /// </summary>
    private ActiveCallActions LocalConnectionActions(
        string resolvedOwner,
        string resolvedOther,
        LocConnection lc,
        string myNumber,
        bool hasParkingAccess,
        bool canControlOwnRec,
        bool pickUpMe,
        ReadOnlyList<AllCallInfo> callInfoList)
    {
        ActiveCallAction? pickup = default;
        ActiveCallAction? divert = default;
        List<ActiveCallAction>? park = default;
        ActiveCallAction? unpark = default;
        List<ActiveCallAction>? transfer = default;
        ActiveCallAction? qualityReport = default;
        ActiveCallAction? attendedTransfer = default;
        ActiveCallAction? drop = default;
        List<ActiveCallAction>? whisper = default;
        ActiveCallAction? bargeIn = default;
        ActiveCallAction? listen = default;
        ActiveCallAction? startRecording = default;
        ActiveCallAction? stopRecording = default;

        // A leg without any capability offers nothing at all.
        if (lc.CapabilitiesSet == LocConnection.Capabilities.None)
        {
            return ActiveCallActions.Empty();
        }

        // Because && binds tighter than ||, this is the PickUp flag alone, or an IVR or
        // SpecialMenu owner with the Transfer flag. Only one of this branch and the transfer
        // branch can run.
        if (lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.PickUp) ||
            lc.Owner.Type is NumberType.IVR or NumberType.SpecialMenu &&
            lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer))
        {
            // Pickup is hidden when this user is either party, unless pickUpMe allows it.
            if ((lc.Other.Dn != myNumber && lc.Owner.Dn != myNumber) || pickUpMe)
            {
                pickup ??= new ActiveCallAction(ProfileGuid, _localizationService.GetString("t_PickUp/Text"), lc);
            }

            if (lc.Owner.Type is NumberType.IVR or NumberType.SpecialMenu &&
                lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer) ||
                lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Divert))
            {
                divert ??= new ActiveCallAction(ProfileGuid, _localizationService.GetString("t_Divert/Text"), lc);
            }

            if (lc.Owner.Type is NumberType.IVR or NumberType.SpecialMenu)
            {
                park ??= [];
                var title = FormatMenuItemText("t_Park/Text", resolvedOther);
                park.Add(new ActiveCallAction(ProfileGuid, title, lc));
            }
        }
        else if (lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer) &&
                 lc.Other.Type != NumberType.SpecialMenu)
        {
            // Reached only with the Transfer flag and an other party that is not a SpecialMenu. A
            // parking-owned leg, with parking access, offers unpark plus transfer.
            if (hasParkingAccess && lc.Owner.Type == NumberType.Parking)
            {
                unpark ??= new ActiveCallAction(ProfileGuid, _localizationService.GetString("t_Unpark/Text"), lc);
                transfer ??= [];
                var transferTitle = FormatMenuItemText("t_Transfer/Text", resolvedOther);
                transfer.Add(new ActiveCallAction(ProfileGuid, transferTitle, lc));
            }
            else
            {
                // Legs whose other party is an IVR or a parking get no transfer. Park is added
                // only when the other party is not this user.
                if (lc.Other.Type != NumberType.IVR && lc.Other.Type != NumberType.Parking)
                {
                    transfer ??= [];
                    var transferTitle = FormatMenuItemText("t_Transfer/Text", resolvedOther);
                    transfer.Add(new ActiveCallAction(ProfileGuid, transferTitle, lc));

                    if (hasParkingAccess && lc.Other.Dn != myNumber)
                    {
                        park ??= [];
                        var title = FormatMenuItemText("t_Park/Text", resolvedOther);
                        park.Add(new ActiveCallAction(ProfileGuid, title, lc));
                    }
                }
            }

            // Attended transfer depends on the full call list snapshot, not only on this leg.
            if (ActiveCallHelper.IsAttendedTransferAllowed(callInfoList, lc))
            {
                var attendedTransferTitle = FormatMenuItemText("t_HotkeyAttendedTransfer/Text", resolvedOther);
                attendedTransfer = new ActiveCallAction(ProfileGuid, attendedTransferTitle, lc);
            }
        }

        if (lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Quality))
        {
            qualityReport ??= new ActiveCallAction(
                ProfileGuid,
                _localizationService.GetString("t_RequestCallReport/Text"), lc);
        }

        if (lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Drop))
        {
            drop ??= new ActiveCallAction(ProfileGuid, _localizationService.GetString("t_Drop/Text"), lc);
        }

        // Listen needs only the BargeIn flag, but whisper and barge-in are withheld when the owner
        // is a SpecialMenu.
        if (lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.BargeIn))
        {
            if (lc.Owner.Type != NumberType.SpecialMenu)
            {
                whisper ??= [];
                var title = FormatMenuItemText("t_WhisperTo/Text", resolvedOwner);
                whisper.Add(new ActiveCallAction(ProfileGuid, title, lc));
                const string bargeInText = "t_BargeIn/Text";
                bargeIn ??= new ActiveCallAction(ProfileGuid, _localizationService.GetString(bargeInText), lc);
            }

            const string listenText = "t_Listen/Text";
            listen ??= new ActiveCallAction(ProfileGuid, _localizationService.GetString(listenText), lc);
        }

        // In this method transfer only ever holds this leg, so otherLeg is lc itself. A
        // parking-owned leg therefore never offers recording, even when it offers transfer.
        if (transfer != default &&
            transfer.None(action => action.Lc.Owner.Type is NumberType.IVR or NumberType.Parking))
        {
            var otherLeg = transfer.FirstOrDefault(action => action.Lc.Owner.Dn == myNumber)?.Lc ??
                           transfer.FirstOrDefault()?.Lc;
            // Recording is offered when this user is neither party, or when this user may control
            // their own recordings.
            if (otherLeg != default &&
                ((myNumber != otherLeg.Owner.Dn && myNumber != otherLeg.Other.Dn) || canControlOwnRec))
            {
                // Off and Paused offer start and On offers stop. Any other status offers
                // neither.
                if (otherLeg.RecStatus is LocConnection.RecordingStatus.Off or LocConnection.RecordingStatus.Paused)
                {
                    startRecording ??= new ActiveCallAction(
                        ProfileGuid,
                        _localizationService.GetString("t_Record/Text"), otherLeg);
                }
                else if (otherLeg.RecStatus == LocConnection.RecordingStatus.On)
                {
                    stopRecording ??= new ActiveCallAction(ProfileGuid, _localizationService.GetString("t_StopRecording/Text"), otherLeg);
                }
            }
        }

        // Whisper is sorted by owner number, and park and transfer by other number. Empty lists
        // replace nulls, so the aggregation in GetActions can concatenate them.
        return new ActiveCallActions(
            Pickup: pickup,
            Divert: divert,
            Drop: drop,
            Listen: listen,
            Whisper: whisper?.OrderBy(x => x.Lc.Owner.Number).ToReadOnlyList() ?? ReadOnlyList<ActiveCallAction>.Empty,
            BargeIn: bargeIn,
            Park: park?.OrderBy(x => x.Lc.Other.Number).ToReadOnlyList() ?? ReadOnlyList<ActiveCallAction>.Empty,
            Unpark: unpark,
            Transfer: transfer?.OrderBy(x => x.Lc.Other.Number).ToReadOnlyList() ?? ReadOnlyList<ActiveCallAction>.Empty,
            AttendedTransfer: attendedTransfer,
            StartRecording: startRecording,
            StopRecording: stopRecording,
            QualityReport: qualityReport);
    }

    /// <summary>
    /// Produces the localized label, a space, then the resolved party name.
    /// </summary>
    private string FormatMenuItemText(string localizationKey, string displayName)
        => $"{_localizationService.GetString(localizationKey)} {displayName}";

    /// <summary>
    /// Results are moved to the single scheduler, which the thread asserts in ConvertToItem
    /// require.
    /// </summary>
    private IObservable<string> ResolveParty(LocConnection.Party party)
        => _lcResolveService
            .ResolveParty(ProfileGuid, party, _logger)
            .ObserveOn(_schedulerProvider.Single);

    /// <summary>
    /// Checks run in a fixed order: breached, waiting in queue, WaitingForNewParty, connected, then
    /// single-leg dialing or ringing, then the fallback.
    /// </summary>
    private static ActiveCallState GetState(
        LocConnection.Status lcState,
        bool isWaitingInQueue,
        bool isBreached,
        bool singleConnection)
    {
        if (isBreached)
        {
            return ActiveCallState.Breached;
        }

        if (isWaitingInQueue)
        {
            return ActiveCallState.WaitingInQueue;
        }

        if (lcState == LocConnection.Status.WaitingForNewParty)
        {
            return ActiveCallState.Connecting;
        }

        // TryingToTransfer counts as connected here, although Convert skips such legs when a call
        // has several of them.
        if (lcState
            is LocConnection.Status.Connected
            or LocConnection.Status.TryingToTransfer)
        {
            return ActiveCallState.Connected;
        }

        // Dialing and Ringing map to their own states only when the call has a single leg.
        if (singleConnection)
        {
            if (lcState == LocConnection.Status.Dialing)
            {
                return ActiveCallState.Dialing;
            }

            if (lcState == LocConnection.Status.Ringing)
            {
                return ActiveCallState.Ringing;
            }
        }

        // With several legs, Dialing becomes Connecting, and anything else falls to UnknownState.
        // For example, two legs with the chosen one Ringing and no queue give UnknownState.
        return lcState
            is LocConnection.Status.Dialing
            or LocConnection.Status.WaitingForNewParty
            ? ActiveCallState.Connecting
            : ActiveCallState.UnknownState;
    }

    /// <summary>
    /// Returns localization keys, not text; ConvertToItem translates them and joins them with ", ".
    /// Example: external caller and a queue callee, not breached, gives the ExternalCall and
    /// WaitingInQueue keys.
    /// </summary>
    private static List<string> GetCallDetails(
        NumberType callerType,
        NumberType calleeType,
        NumberType originatorType,
        LocConnection.Status lcState,
        bool isBreached)
    {
        var result = new List<string>();
        if (callerType == NumberType.ExternalLine
            || calleeType == NumberType.ExternalLine)
        {
            result.Add("t_ExternalCall/Text");
        }

        if (calleeType == NumberType.IVR)
        {
            result.Add("t_IVR/Text");
        }

        // A queue callee reports breached or waiting. The originator-queue ringing case is checked
        // only when the callee is not a queue.
        if (calleeType == NumberType.Queue)
        {
            if (isBreached)
            {
                result.Add("t_Breached/Text");
            }
            else
            {
                result.Add("t_WaitingInQueue/Text");
            }
        }
        else if (originatorType == NumberType.Queue &&
                 lcState == LocConnection.Status.Ringing)
        {
            result.Add("t_ConnectedToQueue/Text");
        }

        if (calleeType == NumberType.Parking)
        {
            result.Add("t_Parked/Text");
        }

        return result;
    }

    /// <summary>
    /// Returns the ring group prefix for the item's originator text, or an empty string when none
    /// applies.
    /// </summary>
    private static string GetOriginator(LocConnection lc, IReadOnlyCollection<LocConnection> connections)
    {
        switch (lc.ConnectionStatus)
        {
            case LocConnection.Status.Ringing when lc.Originator?.Type == NumberType.RingGroup:
            {
                return FormatOriginator(lc.Originator.Name, lc.Originator.Dn);
            }
            // A dialing or waiting leg borrows the ring group from any ringing leg of the same
            // call that has one.
            case LocConnection.Status.Dialing or LocConnection.Status.WaitingForNewParty:
            {
                var lcWithSourceOrigin = connections.FirstOrDefault(d =>
                    d.ConnectionStatus == LocConnection.Status.Ringing &&
                    d.Originator?.Type == NumberType.RingGroup);
                if (lcWithSourceOrigin?.Originator != default)
                {
                    return FormatOriginator(lcWithSourceOrigin.Originator.Name, lcWithSourceOrigin.Originator.Dn);
                }

                break;
            }
        }

        return string.Empty;
    }
}
