/*
 * Wraps a core call and exposes its commands and reactive state. The constructor derives a
 * local-connection stream from the SIP dialog id in the call info. It feeds that stream, with the
 * merge mode and call state, into the call-info service's capability, conference, resolved-info
 * and divert streams. Every subscription and connection goes into one composite disposable that
 * Dispose releases. Most commands return early once disposed, then either forward to the core call
 * or push onto a subject that a stream processes. Two calls link through their merge-mode
 * subjects, and the enable and disable methods keep both sides in step.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Recordings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Merging;

namespace _talraNo.Telephony;

/// <summary>Represents a call</summary>
public sealed class CallImpl : ICall, IDisposable
{
    /// <summary>
    /// Per-instance counter that also gives the logger its identity; it is disposed together with
    /// the subscriptions.
    /// </summary>
    private readonly InstanceCounter<CallImpl> _instanceCounter = new();

    private readonly ICoreCall _call;
    private readonly CompositeDisposable _subscription = [];
    private readonly Serilog.ILogger _logger;
    private readonly ILocalConnectionService _lcService;
    private readonly IRecordingService _recordingService;
    /// <summary>
    /// Holds the current pairing with another call. It is read synchronously through Value by the
    /// enable and disable methods, and observed as a stream by the capability and commit pipelines.
    /// </summary>
    private readonly BehaviorSubject<MergeMode> _mergeModeSubject = new(MergeMode.Default);
    private readonly Subject<Unit> _commitSubj = new();
    private readonly Subject<CallAction> _actionSubj = new();
    private readonly Subject<CallImpl> _confCall = new();
    private readonly Subject<string> _divertSubj = new();
    private readonly IConnectableObservable<CallInfo> _resolvedInfoStream;
    private readonly IConnectableObservable<LocConnection> _lcStream;
    /// <summary>
    /// Stays null until Disconnect records who asked for it; DropSourceStream filters the null out.
    /// </summary>
    private readonly BehaviorSubject<CommandSource?> _disconnectCommandSource = new(null);
    private readonly IConnectableObservable<CallCapabilities> _capabilitiesStream;

    /// <summary>
    /// Set by Dispose and checked by the commands and stream getters.
    /// </summary>
    private bool _disposed;

    public DateTime CreatedTime { get; } = DateTime.UtcNow;

    public CallImpl(ICoreCall call, ILoggerFactory loggerFactory, ILocalConnectionService lcService,
        IRecordingService recordingService, ICallInfoService callInfoService)
    {
        _call = call;
        _lcService = lcService;
        _recordingService = recordingService;
        _logger = loggerFactory.GetForInstance(_instanceCounter);
        _instanceCounter.DisposeWith(_subscription);
        _logger.Debug("Created call - Id={CallId}", call.Id);
        // The immediate empty Subscribe below keeps the Replay(1) connection alive for the
        // object's lifetime, so later subscribers get the last activation time.
        ActivationTimeStream = callInfoService.CreateActivationTimeStream(_call.GetCallStateStream()).Replay(1)
            .RefCount();
        ActivationTimeStream.Subscribe().DisposeWith(_subscription);
        // Each commit reads the current merge mode once; ConcatMap runs commits one after another.
        // If an attendant-transfer partner is set, that partner's core call is merged with this
        // one. The cast relies on EnableAttendantTransferMode accepting only CallImpl.
        _commitSubj.ConcatMap(_ => _mergeModeSubject.Take(1).Do(mergeMode =>
        {
            if (mergeMode.AttendantTransferCall == null) return;
            ((CallImpl)mergeMode.AttendantTransferCall)._call.MergeWith(_call);
        })).Subscribe().DisposeWith(_subscription);

        // SwitchMap drops the previous lookup when call info changes. With no SIP dialog id it
        // yields null; otherwise it emits null first and then the service's connection.
        // DistinctUntilChanged hides repeated values.
        _lcStream = _call.GetCallInfoStream()
            .SwitchMap(info => info.SipDialogId == null
                ? Observable.Return<LocConnection?>(null)
                : _lcService.GetLocalConnection(_call.ProfileGuid, info.SipDialogId).StartWith((LocConnection?)null))
            .DistinctUntilChanged()
            .Do(lc => _logger.Verbose("LocalConnection of the {CallId} - {@LocalConnection}", Id, lc))
            .Replay(1);

        LcStream = _lcStream;
        // Connected here, before the streams below capture it, so all of them share one lookup and
        // replay its latest value.
        _lcStream.Connect().DisposeWith(_subscription);

        CreateActionHandlingStream().Subscribe().DisposeWith(_subscription);

        _capabilitiesStream = callInfoService
            .CreateCallCapabilitiesStream(ProfileGuid, _mergeModeSubject, _lcStream, GetCallStateStream(), false)
            .Do(capabilities => _logger.Debug("Capabilities: {CallCapabilities}", capabilities))
            .Replay(1);
        _capabilitiesStream.Connect().DisposeWith(_subscription);

        var conferenceStatus = callInfoService.CreateConferenceHandlingStream(ProfileGuid, Id, _confCall, _lcStream,
            _logger
        );
        conferenceStatus.Subscribe().DisposeWith(_subscription);
        // Keeps only the non-null values that GetValue extracts from the conference status.
        PrivateConferenceCallIdStream = conferenceStatus.SelectNotNull(conf => conf.GetValue());

        _resolvedInfoStream = callInfoService
            .CreateCallInfoStream(ProfileGuid, call.Id, _lcStream, _call.GetCallInfoStream(), _logger)
            .Replay(1);
        _resolvedInfoStream.Connect().DisposeWith(_subscription);
        _resolvedInfoStream.Subscribe(info => _logger.Verbose("Call info {CallInfo}", info)).DisposeWith(_subscription);

        // Widens to nullable to match the property type.
        SignalLevelStream = _call.SignalLevelStream.Select(signalLevel => (SignalLevel?)signalLevel);
        callInfoService.CreateDivertProcessingStream(ProfileGuid, _divertSubj, _lcStream,
            GetCallStateStream(), _logger).Subscribe().DisposeWith(_subscription);

        // Because the BehaviorSubject keeps its last value, subscribers arriving after Disconnect
        // still receive the recorded source.
        DropSourceStream = _disconnectCommandSource.Where(x => x.HasValue).Select(x => x!.Value).Replay(1).RefCount();
    }

    public string Id => _call.Id;

    public string ProfileGuid => _call.ProfileGuid;

    public ICallAttachedData AttachedData => _call.InitData.AttachedData;

    public IObservable<DateTime?> ActivationTimeStream { get; }

    public IObservable<LocConnection?> LcStream { get; }

    public IObservable<SignalLevel?> SignalLevelStream { get; }

    public void Activate()
    {
        if (_disposed) return;

        _logger.Debug("Activate {CallId}", Id);
        _call.Activate();
    }

    public void DivertToVoicemail()
    {
        if (_disposed) return;

        _logger.Debug("DivertToVoicemail {CallId}", Id);
        _call.DivertToVoicemail();
    }

    public void Disconnect(CommandSource commandSource)
    {
        if (_disposed) return;

        // Publishes the source before disconnecting the core call, so observers see it no later
        // than the disconnect itself.
        _disconnectCommandSource.OnNext(commandSource);

        _logger.Debug("Disconnect {CallId}, source {DisconnectSource}", Id, commandSource);

        _call.Disconnect();
    }

    public IObservable<CallCapabilities> GetCallCapabilities()
    {
        // After disposal the replay connection is gone, so an empty stream is handed out instead.
        return _disposed ? Observable.Empty<CallCapabilities>() : _capabilitiesStream;
    }

    public IObservable<CallInfo> GetResolvedCallInfoStream()
    {
        return _disposed ? Observable.Empty<CallInfo>() : _resolvedInfoStream;
    }

    public IObservable<CallState> GetCallStateStream()
    {
        return _disposed ? Observable.Empty<CallState>() : _call.GetCallStateStream();
    }

    public void Hold()
    {
        if (_disposed) return;

        _logger.Debug("Hold {CallId}", Id);
        _call.Hold();
    }

    public void SendDtmf(char code)
    {
        if (_disposed) return;

        _logger.Debug("SendDtmf '{DtmfCode}' {CallId}", code, Id);
        _call.SendDtmf(code);
    }

    public void ToggleHold()
    {
        if (_disposed) return;

        _logger.Debug("ToggleHold {CallId}", Id);
        _call.ToggleHold();
    }

    public void ToggleMute()
    {
        if (_disposed) return;

        _logger.Debug("ToggleMute {CallId}", Id);
        _call.ToggleMute();
    }

    public void ToggleRecord()
    {
        if (_disposed) return;

        _logger.Debug("ToggleRecord {CallId}", Id);
        // Not sent to the core call; handled by CreateActionHandlingStream, which needs the local
        // connection.
        _actionSubj.OnNext(CallAction.ToggleRecord);
    }

    public void CreatePrivateConference(ICall call)
    {
        if (_disposed) return;

        _logger.Debug("CreatePrivateConference {CallId} => {AnotherCallId}", Id, call.Id);

        // The ICall parameter must actually be a CallImpl; other implementations throw.
        var other = call as CallImpl ?? throw new ArgumentException("only instances of the CoreImpl are supported");
        _confCall.OnNext(other);
    }

    public void DivertTo(string number)
    {
        if (_disposed) return;

        // Processed by the divert stream built in the constructor, together with the local
        // connection and call state.
        _divertSubj.OnNext(number);
    }

    public IObservable<string> PrivateConferenceCallIdStream { get; }

    public void Transfer(string number)
    {
        if (_disposed) return;

        _logger.Debug("Transfer number={TransferNumber} {CallId}", number, Id);

        _call.Transfer(number);
    }

    public void Dispose()
    {
        _logger.Debug("Dispose");

        // Runs before _disposed is set. A partner's reciprocal disable call back into this object
        // must still clear this side, and that call would return early after disposal. This method
        // itself has no disposed guard.
        DisableAssociatedMergingModes();
        _disposed = true;
        _subscription.Dispose();
    }

    public void CommitAttTransfer()
    {
        if (_disposed) return;
        _commitSubj.OnNext(Unit.Default);
    }

    public void EnableAttendantTransferMode(ICall associatedCall)
    {
        // The null check comes before the disposed check, so null throws even on a disposed call.
        ArgumentNullException.ThrowIfNull(associatedCall, nameof(associatedCall));

        if (_disposed) return;

        if (associatedCall is not CallImpl call)
            throw new ArgumentException("The call must be of type CallImpl.", nameof(associatedCall));

        if (call.Id == Id)
            throw new ArgumentException("The associated call cannot be the same as the current call.",
                nameof(associatedCall));

        // Records the partner, then asks the partner to point back unless it already has an
        // attendant partner (even a different call). For example, A.Enable(B) sets A to B, finds B
        // empty, and calls B.Enable(A). That sets B to A, finds A already set, and stops.
        _mergeModeSubject.OnNext(_mergeModeSubject.Value with { AttendantTransferCall = call });

        if (call._mergeModeSubject.Value.AttendantTransferCall != null) return;

        call.EnableAttendantTransferMode(this);
    }

    public void EnableConsultativeConferenceMode(ICall associatedCall)
    {
        ArgumentNullException.ThrowIfNull(associatedCall, nameof(associatedCall));

        if (_disposed) return;

        if (associatedCall is not CallImpl call)
            throw new ArgumentException("The call must be of type CallImpl.", nameof(associatedCall));

        if (call.Id == Id)
            throw new ArgumentException("The associated call cannot be the same as the current call.",
                nameof(associatedCall));

        // Same mutual linking as attendant transfer, on the consultative-conference slot.
        _mergeModeSubject.OnNext(_mergeModeSubject.Value with { ConsultativeConferenceCall = call });

        if (call._mergeModeSubject.Value.ConsultativeConferenceCall != null) return;

        call.EnableConsultativeConferenceMode(this);
    }

    public void DisableAttendantTransferMode()
    {
        if (_disposed) return;

        var call = _mergeModeSubject.Value.AttendantTransferCall;
        if (call == null) return;

        // Clears this side before notifying the partner, so the partner's reciprocal call finds
        // null and returns, ending the exchange.
        _mergeModeSubject.OnNext(_mergeModeSubject.Value with { AttendantTransferCall = null });

        call.DisableAttendantTransferMode();
    }

    public void DisableConsultativeConferenceMode()
    {
        if (_disposed) return;

        var call = _mergeModeSubject.Value.ConsultativeConferenceCall;
        if (call == null) return;

        _mergeModeSubject.OnNext(_mergeModeSubject.Value with { ConsultativeConferenceCall = null });

        call.DisableConsultativeConferenceMode();
    }

    public IObservable<Unit> CreateConsultativeConference()
    {
        // Nothing happens until subscribed. The current merge mode is taken once, and a missing
        // consultative partner makes ThrowIfNull fail. OnErrorComplete logs that failure and
        // completes instead of erroring. On success the held partner builds a private conference
        // with this call, then attendant transfer is cleared on whichever call of the pair has it.
        return _mergeModeSubject.Take(1)
            .Select(mergeMode => mergeMode.ConsultativeConferenceCall.ThrowIfNull())
            .Select(heldCall =>
            {
                heldCall.CreatePrivateConference(this);
                DisableAssociatedAttendantTransferMode();
                return Unit.Default;
            }).Take(1).OnErrorComplete(ex => _logger.Error(ex, "Failed to create consultative conference."));
    }

    /// <summary>Disables the AttendantTransferMode on an associated call</summary>
    /// <param name="isInAssociatedCall">Specifies whether the current call is the associated call</param>
    private void DisableAssociatedAttendantTransferMode(bool isInAssociatedCall = false)
    {
        // if associated call is in AttTransferMode -> disable it
        if (_mergeModeSubject.Value.AttendantTransferCall != null)
        {
            DisableAttendantTransferMode();
            return;
        }

        // Reached only on the partner, after the first call found nothing, so the search stops
        // after two calls.
        if (isInAssociatedCall)
            return; // if the current call does not have the attt active there's nothing to disable

        // Throws when there is no consultative partner. The flag tells the partner not to search
        // further.
        var call = (CallImpl)_mergeModeSubject.Value.ConsultativeConferenceCall.ThrowIfNull();
        call.DisableAssociatedAttendantTransferMode(true);
    }

    private void DisableAssociatedMergingModes()
    {
        // Used only by Dispose; each partner's disable call also clears this side.
        _mergeModeSubject.Value.AttendantTransferCall?.DisableAttendantTransferMode();
        _mergeModeSubject.Value.ConsultativeConferenceCall?.DisableConsultativeConferenceMode();
    }

    public IObservable<CommandSource> DropSourceStream { get; }

    private enum CallAction
    {
        ToggleRecord
    }

    private IObservable<Result<Unit>> CreateActionHandlingStream()
    {
        // ConcatMap queues actions, so a second record toggle starts only after the first has
        // finished.
        return _actionSubj.ConcatMap(action =>
        {
            IObservable<Unit> callActionRx;

            if (action == CallAction.ToggleRecord)
                callActionRx = _lcStream.Take(1).SwitchMap(lc =>
                {
                    if (lc == null) throw new Exception("Failed to toggle recording - local connection is not available");
                    return _recordingService.ToggleRecordState(_call.ProfileGuid, lc);
                });
            else throw new ArgumentException("Unknown confStateId action", nameof(action));

            // The outcome is wrapped by ToResult and logged at Error level for failures, at Debug
            // level otherwise.
            var toggleActionRx = callActionRx.ToResult();
            return toggleActionRx.Do(result =>
                _logger.Write(result.IsFailure() ? Serilog.Events.LogEventLevel.Error : Serilog.Events.LogEventLevel.Debug, "Call action result {CallActionResult}", result));
        });
    }
}
