/*
 * Models a call whose local connection lives in a remote phone session, and drives it entirely
 * through Rx streams. Public commands push values into subjects, and pipelines built in the
 * constructor consume them. Each pipeline reads the current local connection once from a shared
 * connection stream and calls the local connection or recording service. The state, info,
 * capabilities and activation-time streams are replayed and connected in the constructor, and the
 * first Disconnected state reports the call's Id to the owner's callback. Attendant-transfer and
 * consultative-conference links between two RemoteCall instances are kept mutual through paired
 * enable and disable calls, and Dispose clears them before tearing down every subscription.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using ReactiveUI;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DynamicDataExt;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Recordings;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Merging;

namespace _talraNo.Telephony.Phones;

public sealed class RemoteCall : ICall
{
    /// <summary>
    /// Gives the logger a per-instance tag; it is added to _subscriptions so it is disposed along
    /// with the call.
    /// </summary>
    private readonly InstanceCounter<RemoteCall> _instanceCounter = new();
    private readonly CompositeDisposable _subscriptions = new();
    private readonly Subject<CommandSource> _dropSubj = new();
    private readonly Subject<Unit> _initSubj = new();
    private readonly Subject<Unit> _activateSubj = new();
    private readonly Subject<string> _transferSubj = new();
    /// <summary>
    /// Holds the current links to partner calls. The enable and disable methods read Value
    /// synchronously, so the latest mode must always be in the subject, not in a derived stream.
    /// </summary>
    private readonly BehaviorSubject<MergeMode> _mergeModeSubject = new(MergeMode.Default);
    private readonly Subject<Unit> _commitAttTransferSubj = new();
    private readonly Subject<Unit> _toggleRecordingSubj = new();
    private readonly Subject<ICall> _confCallSubj = new();
    /// <summary>
    /// Carries both kinds of divert: a non-empty number goes to the divert processing stream, and
    /// an empty string goes to the voicemail pipeline.
    /// </summary>
    private readonly Subject<string> _divertSubj = new();
    /// <summary>
    /// Starts as null, meaning no outgoing-call data. AttachedData and the info stream's creation
    /// data both read from it.
    /// </summary>
    private readonly BehaviorSubject<CallInitData?> _initCallDataSubj = new(null);
    private readonly Action<string> _onDisconnect;
    private readonly string _deviceContact;
    private readonly ILocalConnectionService _lcService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IRecordingService _recodingService;
    private readonly IMyPhoneManager _myPhoneMgr;
	
	private readonly Serilog.ILogger _logger;
	
	/// <summary>
	/// Replayed connectable streams, connected in the constructor, so late subscribers receive the
	/// latest value right away.
	/// </summary>
	private readonly IConnectableObservable<CallState> _stateStream;
	private readonly IConnectableObservable<CallInfo> _infoStream;
	private readonly IConnectableObservable<CallCapabilities> _capabilitiesStream;
	private readonly IObservable<LocConnection?> _lcStream;

    public RemoteCall(
        string profileGuid,
        CallInitData? callInitData,
        int? lcId,
        string deviceContact,
        Action<string> onDisconnect,
        ILoggerFactory loggerFactory,
        ILocalConnectionService lcService,
        ICallInfoService callInfoService,
        ISchedulerProvider schedulerProvider,
        IMyPhoneManager myPhoneMgr,
        IRecordingService recodingService)
    {
        Id = Guid.Empty.ToString();
        CreatedTime = DateTime.UtcNow;
        SignalLevelStream = Observable.Return<SignalLevel?>(null);
        ProfileGuid = profileGuid;
        // The logger is created with the instance counter, so log lines from different calls can
        // be told apart.
        _logger = loggerFactory.GetForInstance<RemoteCall>(_instanceCounter);
        _instanceCounter.DisposeWith(_subscriptions);
        _onDisconnect = onDisconnect;
        _lcService = lcService;
        _deviceContact = deviceContact;
        _schedulerProvider = schedulerProvider;
        _recodingService = recodingService;
        _myPhoneMgr = myPhoneMgr;
        InitialLcId = lcId;

        // Only non-null data is pushed; the subject already holds null as its seed.
        if (callInitData != null)
        {
            _initCallDataSubj.OnNext(callInitData);
        }

        Id = Guid.NewGuid().ToString();

        _logger.Information("Created - {RemoteCallId}, LcId={RemoteCallLcId}, InitData={CallInit}",
            Id, lcId, callInitData);

        // Emits one successful result carrying the connection id, or 0 when lcId is null.
        var initStream = CreateInitStream(lcId);
        // Replay(1).RefCount() shares one session watch among the drop, state, activate and
        // transfer pipelines. The watch stays alive only while at least one of them is subscribed.
        var lcDataStream = CreateLcDataStream(initStream).Replay(1).RefCount();

        _lcStream = lcDataStream
            .Select(lcData => lcData.Lc)
            .Do(lc => _logger.Debug("Lc - {RemoteCallLc}", lc))
            .Replay(1)
            .RefCount();

        LcStream = _lcStream;

        // Each disconnect waits for the first non-null connection, drops it with
        // RejectAction.Busy, and then emits the command source. A newer command cancels a pending
        // one. On failure the error is logged and nothing is emitted. Publish().RefCount() shares
        // this single drop stream between DropSourceStream and the state stream.
        var dropSourceStream = _dropSubj
            .SwitchMap(source => lcDataStream
                .SelectNotNull(lcState => lcState.Lc)
                .Take(1)
                .SwitchMap(lc => lcService.Drop(ProfileGuid, lc.Id, RejectAction.Busy))
                .OnErrorComplete(ex => _logger.Error(ex, "Failed to drop the call"))
                .Select(_ => source)
            )
            .Publish()
            .RefCount();

        DropSourceStream = dropSourceStream;

        var privateConferenceCallIdStream =
            callInfoService.CreateConferenceHandlingStream(ProfileGuid, Id, _confCallSubj, _lcStream, _logger);

        // Subscribed here so conference handling runs for the call's lifetime; the public property
        // exposes only non-null ids.
        privateConferenceCallIdStream.Subscribe().DisposeWith(_subscriptions);
        PrivateConferenceCallIdStream = privateConferenceCallIdStream.SelectNotNull(conf => conf.GetValue());

        // Turns init data into outgoing-call info built from its number and name, or into null.
        // DistinctUntilChanged skips a repeated equal value.
        var creationData = _initCallDataSubj
            .DistinctUntilChanged()
            .Select(initData => initData != null
                ? new CoreCallInfo(Direction.Outgoing, initData.Number, initData.Name, null)
                : null);

        _infoStream = callInfoService
            .CreateCallInfoStream(profileGuid, Id, _lcStream, creationData, _logger)
            .Do(info => _logger.Debug("Info - {RemoteCallInfo}", info))
            .Replay(1);

        // The state stream needs only the fact of a drop, so command sources are reduced to Unit.
        _stateStream = CreateCallStateStream(dropSourceStream.Select(_ => Unit.Default), lcDataStream)
            .Do(state => _logger.Debug("State - {RemoteCallState}", state))
            .Replay(1);

        _stateStream.Connect().DisposeWith(_subscriptions);
        _infoStream.Connect().DisposeWith(_subscriptions);

        // Take(1) makes the disconnect callback fire at most once, even if Disconnected is emitted
        // again.
        _stateStream
            .Where(state => state.Status == CallStatus.Disconnected)
            .Take(1)
            .Subscribe(_ => _onDisconnect(Id))
            .DisposeWith(_subscriptions);

        CreateActivateStream(lcDataStream)
            .Subscribe()
            .DisposeWith(_subscriptions);

        var activationTimeStream = callInfoService
            .CreateActivationTimeStream(_stateStream)
            .Replay(1);

        activationTimeStream.Connect().DisposeWith(_subscriptions);
        ActivationTimeStream = activationTimeStream;

        CreateTransferStream(lcDataStream)
            .Subscribe()
            .DisposeWith(_subscriptions);

        CreateAttTransferStream()
            .Subscribe()
            .DisposeWith(_subscriptions);

        // Reads the current connection once per toggle. A null connection does nothing, and a new
        // toggle cancels one still in flight.
        _toggleRecordingSubj
            .SwitchMap(_ => _lcStream
                .Take(1)
                .SwitchMap(lc => lc == null ?
                        Observable.Empty<Unit>() :
                        _recodingService.ToggleRecordState(profileGuid, lc)
                            .OnErrorComplete(ex => _logger.Error(ex, "Failed to toggle record"))
                )
            )
            .Subscribe()
            .DisposeWith(_subscriptions);

        // Only non-empty numbers reach this stream; empty strings are routed to the voicemail
        // pipeline below.
        callInfoService.CreateDivertProcessingStream(ProfileGuid,
                _divertSubj.Where(number => number.IsNotEmpty()), _lcStream, GetCallStateStream(), _logger)
            .Subscribe()
            .DisposeWith(_subscriptions);

        // Capabilities are recomputed from the merge mode, the connection and the state, with the
        // call marked as remote.
        _capabilitiesStream = callInfoService
            .CreateCallCapabilitiesStream(ProfileGuid, _mergeModeSubject, _lcStream, _stateStream, isRemoteCall: true)
            .Do(capabilities => _logger.Debug("Capabilities - {RemoteCallCapabilities}", capabilities))
            .Replay(1);

        _capabilitiesStream.Connect().DisposeWith(_subscriptions);

        CreateDivertToVMailStream()
            .Subscribe()
            .DisposeWith(_subscriptions);
    }

    public void Initialize()
    {
        _initSubj.OnNext(Unit.Default);
    }

    public string Id { get; }
    public string ProfileGuid { get; }
    public int? InitialLcId { get; }
    /// <summary>
    /// Reads the latest init data, or returns null when none has been set.
    /// </summary>
    public ICallAttachedData? AttachedData => _initCallDataSubj.Value?.AttachedData;
    public DateTime CreatedTime { get; }
    public IObservable<DateTime?> ActivationTimeStream { get; }
    public IObservable<LocConnection?> LcStream { get; }
    public IObservable<SignalLevel?> SignalLevelStream { get; }
    public IObservable<string> PrivateConferenceCallIdStream { get; }
    public IObservable<CommandSource> DropSourceStream { get; }

    public void Activate()
    {
        _activateSubj.OnNext(Unit.Default);
    }

    public void CommitAttTransfer()
    {
        _commitAttTransferSubj.OnNext(Unit.Default);
    }

    /// <summary>
    /// The call is consumed by the conference handling stream created in the constructor.
    /// </summary>
    public void CreatePrivateConference(ICall call)
    {
        _logger.Debug("CreatePrivateConference {CallId} => {AnotherCallId}", Id, call.Id);
        _confCallSubj.OnNext(call);
    }

    public void Disconnect(CommandSource commandSource)
    {
        _dropSubj.OnNext(commandSource);
    }

    /// <summary>
    /// Merge links are cleared first, so partner calls release their reference to this call before
    /// its streams stop.
    /// </summary>
    public void Dispose()
    {
        _logger.Information("Disposed");
        DisableAssociatedMergingModes();
        _subscriptions.Dispose();
    }

    public void DivertTo(string number)
    {
        _divertSubj.OnNext(number);
    }

    /// <summary>
    /// The empty string is the marker that selects the voicemail pipeline.
    /// </summary>
    public void DivertToVoicemail()
    {
        _divertSubj.OnNext(string.Empty);
    }

    public IObservable<CallCapabilities> GetCallCapabilities() => _capabilitiesStream;

    public IObservable<CallState> GetCallStateStream() => _stateStream;

    public IObservable<CallInfo> GetResolvedCallInfoStream() => _infoStream;

    public void Hold()
    {
    }

    public void SendDtmf(char code)
    {
    }

    public void ToggleHold()
    {
    }

    public void ToggleMute()
    {
    }

    public void ToggleRecord()
    {
        _toggleRecordingSubj.OnNext(Unit.Default);
    }

    public void Transfer(string number)
    {
        _transferSubj.OnNext(number);
    }

    /// <summary>
    /// Links this call to the other one, then makes the link mutual. A.Enable(B) sets A→B; B has no
    /// link, so B.Enable(A) sets B→A; A already links, so the recursion stops. If the other call
    /// already links to any call, it is left unchanged.
    /// </summary>
    public void EnableAttendantTransferMode(ICall associatedCall)
    {
        ArgumentNullException.ThrowIfNull(associatedCall);
        if (associatedCall is not RemoteCall other)
        {
            throw new ArgumentException("The call must be of type RemoteCall.", nameof(associatedCall));
        }

        if (other.Id == Id)
        {
            throw new ArgumentException("The associated call cannot be the same as the current call.", nameof(associatedCall));
        }

        _mergeModeSubject.OnNext(_mergeModeSubject.Value with {AttendantTransferCall = other});
        if (other._mergeModeSubject.Value.AttendantTransferCall is not null)
        {
            return;
        }

        other.EnableAttendantTransferMode(this);
    }

    public void EnableConsultativeConferenceMode(ICall associatedCall)
    {
        ArgumentNullException.ThrowIfNull(associatedCall);
        if (associatedCall is not RemoteCall other)
        {
            throw new ArgumentException("The call must be of type RemoteCall.", nameof(associatedCall));
        }

        if (other.Id == Id)
        {
            throw new ArgumentException("The associated call cannot be the same as the current call.", nameof(associatedCall));
        }

        _mergeModeSubject.OnNext(_mergeModeSubject.Value with {ConsultativeConferenceCall = other});
        if (other._mergeModeSubject.Value.ConsultativeConferenceCall is not null)
        {
            return;
        }

        other.EnableConsultativeConferenceMode(this);
    }

    /// <summary>
    /// Clears this side, then the partner's. The partner still points here, so it clears itself and
    /// calls back; this side is already null, so the recursion stops after two hops.
    /// </summary>
    public void DisableAttendantTransferMode()
    {
        if (_mergeModeSubject.Value.AttendantTransferCall is not {} associated)
        {
            return;
        }

        _mergeModeSubject.OnNext(_mergeModeSubject.Value with {AttendantTransferCall = null});
        associated.DisableAttendantTransferMode();
    }

    public void DisableConsultativeConferenceMode()
    {
        if (_mergeModeSubject.Value.ConsultativeConferenceCall is not {} associated)
        {
            return;
        }

        _mergeModeSubject.OnNext(_mergeModeSubject.Value with {ConsultativeConferenceCall = null});
        associated.DisableConsultativeConferenceMode();
    }

    /// <summary>
    /// Lazy: nothing runs until it is subscribed. It reads the current mode once, and a missing
    /// conference partner throws, which is logged and completes empty. Otherwise the held call
    /// starts a private conference with this call, and the attendant-transfer link is cleared.
    /// </summary>
    public IObservable<Unit> CreateConsultativeConference() => _mergeModeSubject
        .Take(1)
        .Select(mergeMode => mergeMode.ConsultativeConferenceCall.ThrowIfNull())
        .Select(heldCall =>
        {
            heldCall.CreatePrivateConference(this);
            DisableAssociatedAttendantTransferMode();
            return Unit.Default;
        })
        .Take(1)
        .OnErrorComplete(ex => _logger.Error(ex, "Failed to create consultative conference."));

    /// <summary>
    /// If this call has an attendant-transfer link, both sides are cleared. Otherwise the
    /// consultative partner is asked to clear its own link; the flag stops that partner from
    /// recursing further. With neither link present and the flag unset, ThrowIfNull throws.
    /// </summary>
    private void DisableAssociatedAttendantTransferMode(bool isInAssociatedCall = false)
    {
        if (_mergeModeSubject.Value.AttendantTransferCall != null)
        {
            DisableAttendantTransferMode();
            return;
        }

        if (isInAssociatedCall)
        {
            return;
        }

        var associatedCall = (RemoteCall)_mergeModeSubject.Value.ConsultativeConferenceCall.ThrowIfNull();
        associatedCall.DisableAssociatedAttendantTransferMode(isInAssociatedCall: true);
    }

    /// <summary>
    /// Each partner's disable call clears its own link and then calls back into this call, which
    /// clears this side too.
    /// </summary>
    private void DisableAssociatedMergingModes()
    {
        _mergeModeSubject.Value.AttendantTransferCall?.DisableAttendantTransferMode();
        _mergeModeSubject.Value.ConsultativeConferenceCall?.DisableConsultativeConferenceMode();
    }

    private static IObservable<Result<int>> CreateInitStream(int? lcId)
    {
        return Observable.Return(Result<int>.Success(lcId ?? 0));
    }

    /// <summary>
    /// When init succeeds, follows the connected session. With no session it emits Connected=false
    /// and no connection; with a session it watches the connection with the given id, which may be
    /// absent. SwitchMap drops the old watch when the session changes. Results are delivered on the
    /// main scheduler.
    /// </summary>
    private IObservable<LcData> CreateLcDataStream(IObservable<Result<int>> initStream)
    {
        return initStream
            .SwitchMap(initResult =>
            {
                if (initResult.IsFailure())
                {
                    return Observable.Return(new LcData(false, false, null));
                }

                return _myPhoneMgr.ConnectedSessionOrNullStream(ProfileGuid)
                    .SwitchMap(session => session == null
                        ? Observable.Return(new LcData(true, false, null))
                        : session.State.LocalConnections.WatchNullable(initResult.GetValue())
                            .Select(lc => new LcData(true, true, lc))
                    );
            })
            .ObserveOn(_schedulerProvider.Main);
    }

    /// <summary>
    /// Emits once when the call should count as ended: after a timeout chosen by HandleDisconnect,
    /// or on a drop. HadLc is true when the previous or the current update had a connection.
    /// Example: (connected, lc) then (connected, none) gives HadLc=true and HasLc=false, so a 1 s
    /// timer starts. If the connection reappears first, SwitchMap cancels that timer. Take(1) keeps
    /// only the first signal.
    /// </summary>
    private IObservable<Unit> CreateDisconnectStream(IObservable<Unit> dropCallStream, IObservable<LcData> lcDataStream)
    {
        return lcDataStream
            .Select(conn2lc => (conn2lc.InitSuccess, conn2lc.Connected, conn2lc.Lc != null))
            .TakeUntil(x => !x.InitSuccess)
            .DistinctUntilChanged()
            .Scan(new ConnState(InitSuccess: true, Connected: false, HadLc: false, HasLc: false),
                (state, upd) => new ConnState(upd.InitSuccess, upd.Connected, state.HasLc || upd.Item3, upd.Item3))
            .SwitchMap(HandleDisconnect)
            .Merge(dropCallStream)
            .Take(1);
    }

    /// <summary>
    /// Answers only when the connection is ringing and its owner's Dn equals this user's number;
    /// otherwise each activation does nothing. Errors are logged and complete that activation.
    /// </summary>
    private IObservable<Unit> CreateActivateStream(IObservable<LcData> lcDataStream)
    {
        return _activateSubj
            .SwitchMap(_ => _myPhoneMgr.MyInfoOrError(ProfileGuid).Take(1)
                .SwitchMap(myInfo => lcDataStream.Take(1)
                    .SwitchMap(lcData =>
                    {
                        var lc = lcData.Lc;
                        if (lc is {Owner.Dn: var number, ConnectionStatus: LocConnection.Status.Ringing}
                            && number == myInfo.Number)
                        {
                            return _lcService.AnswerCall(ProfileGuid, lc.Id);
                        }

                        return Observable.Empty<Unit>();
                    })
                )
                .OnErrorComplete(e => _logger.Error(e, "Failed to activate"))
            );
    }

    private IObservable<Unit> CreateTransferStream(IObservable<LcData> lcDataStream)
    {
        // Uses the current connection once per number; with no connection the request is ignored.
        // A new number cancels a transfer still in flight.
        return _transferSubj.SwitchMap(number => lcDataStream.Take(1).SwitchMap(lcData =>
        {
            if (lcData.Lc == null)
            {
                return Observable.Empty<Unit>();
            }

            return _lcService.Transfer(ProfileGuid, lcData.Lc.Id, number, false)
                .OnErrorComplete(e => _logger.Error(e, "Failed to transfer to {TransferNumber}", number));
        }));
    }

    /// <summary>
    /// Waits until both this call and the linked call have a connection, then joins them once using
    /// the device contact. The join must finish within 10 seconds on the main scheduler. Errors,
    /// including a missing link, are logged.
    /// </summary>
    private IObservable<Unit> CreateAttTransferStream()
    {
        return _commitAttTransferSubj
            .SwitchMap(_ => _mergeModeSubject
                .Take(1)
                .SwitchMap(mergeMode =>
                {
                    if (mergeMode.AttendantTransferCall == null)
                    {
                        throw new Exception("No other call");
                    }

                    return _lcStream.WhereNotNull()
                        .CombineLatest(((RemoteCall)mergeMode.AttendantTransferCall)._lcStream.WhereNotNull(),
                            (lc, otherLc) => _lcService.Join(ProfileGuid, lc.Id, otherLc.Id, _deviceContact))
                        .Take(1)
                        .Switch()
                        .Timeout(TimeSpan.FromSeconds(10), _schedulerProvider.Main);
                })
                .OnErrorComplete(ex => _logger.Error(ex, "Failed to create attendant transfer.")));
    }

    /// <summary>
    /// Starts by mapping live connection data, with a missing connection shown as Initialization.
    /// Once the disconnect stream fires, it switches to a single Disconnected state.
    /// </summary>
    private IObservable<CallState> CreateCallStateStream(IObservable<Unit> dropStream, IObservable<LcData> lcDataStream)
    {
        return CreateDisconnectStream(dropStream, lcDataStream)
            .Select(_ => true)
            .StartWith(false)
            .SwitchMap(disconnected =>
            {
                if (disconnected)
                {
                    return Observable.Return(new CallState(CallStatus.Disconnected, false, false, false));
                }

                return lcDataStream.Select(conn2lc =>
                    conn2lc.Lc == null 
                        ? new CallState(CallStatus.Initialization, false, false, false)
                        : ToCallState(conn2lc.Lc));
            });
    }

    /// <summary>
    /// Diverts to the user's own number with the voicemail flag set. A missing connection throws,
    /// and the error is logged.
    /// </summary>
    private IObservable<Unit> CreateDivertToVMailStream()
    {
        return _divertSubj
            .Where(number => number.IsEmpty())
            .SwitchMap(_ => _myPhoneMgr.MyInfoOrError(ProfileGuid).Take(1)
                .SwitchMap(myInfo => _lcStream.Take(1)
                    .SwitchMap(lc =>
                    {
                        if (lc == null)
                        {
                            throw new Exception("Local connection is not available");
                        }

                        return _lcService.Divert(ProfileGuid, lc, myInfo.Number, true);
                    })
                )
                .OnErrorComplete(e => _logger.Error(e, "Failed to divert call to VMail"))
            );
    }

    /// <summary>
    /// Connected, WaitingForNewParty and TryingToTransfer all map to Active; any unlisted status
    /// throws.
    /// </summary>
    private static CallState ToCallState(LocConnection lc)
    {
        var ctrlStatus = lc.ConnectionStatus switch
        {
            LocConnection.Status.Unknown => CallStatus.Initialization,
            LocConnection.Status.Ringing => CallStatus.Ringing,
            LocConnection.Status.Dialing => CallStatus.Dialing,
            LocConnection.Status.Connected => CallStatus.Active,
            LocConnection.Status.WaitingForNewParty => CallStatus.Active,
            LocConnection.Status.TryingToTransfer => CallStatus.Active,
            _ => throw new Exception($"Unknown lc status {lc.ConnectionStatus}")
        };

        return new CallState(ctrlStatus, false, false, false);
    }

    private IObservable<Unit> HandleDisconnect(ConnState connState)
    {
        // A failed init counts as disconnected immediately.
        if (!connState.InitSuccess)
        {
            return Observable.Return(Unit.Default);
        }

        if (connState is {Connected: true, HadLc: true, HasLc: false})
        {
            // lc was set to null abruptly, try to disconnect anyway, maybe lc will appear later
            return Observable.Timer(TimeSpan.FromSeconds(1), _schedulerProvider.Main)
                .Select(_ => Unit.Default);
        }

        if (connState.Connected && !connState.HadLc)
        {
            // way too long call setup
            return Observable.Timer(TimeSpan.FromSeconds(10), _schedulerProvider.Main)
                .Select(_ => Unit.Default);
        }

        if (!connState.Connected)
        {
            // long dial
            return Observable.Timer(TimeSpan.FromSeconds(60), _schedulerProvider.Main)
                .Select(_ => Unit.Default);
        }

        // Connected and holding a connection: there is no timeout, so only a drop ends the call.
        return Observable.Never<Unit>();
    }

    /// <summary>
    /// Connected reports whether a session exists, and Lc is the watched connection, which may be
    /// null even when connected.
    /// </summary>
    private sealed record LcData(bool InitSuccess, bool Connected, LocConnection? Lc);

    /// <summary>
    /// Seeded with HasLc=false, so a call connected without any connection gets the 10-second setup
    /// timeout.
    /// </summary>
    private record struct ConnState(bool InitSuccess, bool Connected, bool HadLc, bool HasLc);

    /// <summary>
    /// Replaces the outgoing data. It reaches the info stream through creationData and is read back
    /// by AttachedData.
    /// </summary>
    public void SetInitCallData(CallInitData initData)
    {
        _initCallDataSubj.OnNext(initData);
    }
}
