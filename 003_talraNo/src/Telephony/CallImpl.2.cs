/*
 * Wraps a core telephony call in a reactive layer. Commands are ignored once the call is disposed;
 * the rest are logged and then either passed straight to the core call or pushed into subjects
 * that feed streams built in the constructor. The constructor finds the local connection from the
 * call's SIP dialog id and feeds it into the capability, resolved-info, conference, divert and
 * recording streams. It connects the replayed streams at once and puts those subscriptions into
 * one composite disposable. Attended transfer links two instances through their merge subjects and
 * merges them on commit, and Dispose stops the streams and clears the partner's selection.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Serilog;
using _talraNo.Data.Recordings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Telephony.Core;
using static System.Reactive.Linq.Observable;

// ReSharper disable InconsistentNaming

namespace _talraNo.Telephony;

public sealed class CallImpl : ICall
{
    private readonly ICoreCall _call;
    private readonly string _profileGuid;
    private readonly ILogger _log;
    private readonly ILocalConnectionService _lcService;
    private readonly IRecordingService _recordingService;

    /// <summary>
    /// Feeds the per-instance logger and is disposed together with the call's subscriptions.
    /// </summary>
    private readonly InstanceCounter<CallImpl> _instanceCounter = new();

    /// <summary>
    /// Holds the subscriptions and connections made in the constructor, so Dispose can tear all of
    /// them down in one step.
    /// </summary>
    private readonly CompositeDisposable _subscription = new();

    /**
     * Holds the call selected for merging with this call
     * in an attended transfer
     */
    private readonly BehaviorSubject<CallImpl?> _mergeCallSubj = new(null);

    /**
     * Signals that the user finalizes the attended transfer,
     * emits Unit
     */
    private readonly Subject<Unit> _commitSubj = new();

    /**
     * Emits commands for the backed telephony for the call
     */
    private readonly Subject<CallAction> _actionSubj = new();

    /// <summary>
    /// Receives the other call chosen for a private conference and feeds the conference handling
    /// stream built in the constructor.
    /// </summary>
    private readonly Subject<CallImpl> _confCall = new();

    /// <summary>
    /// Carries the target numbers from DivertTo into the divert processing stream.
    /// </summary>
    private readonly Subject<string> _divertSubj = new();

    /**
     * Emits the method by whose the call has become disconnected
     */
    private readonly BehaviorSubject<CommandSource?> _disconnectCommandSource = new(null);

    public DateTime CreatedTime { get; } = DateTime.UtcNow;

    public CallImpl(
        ICoreCall call,
        ILoggerFactory loggerFactory,
        ILocalConnectionService lcService,
        IRecordingService recordingService,
        ICallInfoService callInfoService)
    {
        _call = call;
        _profileGuid = call.ProfileGuid;
        _lcService = lcService;
        _recordingService = recordingService;

        _log = loggerFactory.GetForInstance<CallImpl>(_instanceCounter);
        _instanceCounter.DisposeWith(_subscription);

        _log.Debug("Created call - Id={CallId}", (string)call.Id);

        // The stream is replayed and ref-counted, and the empty subscription below keeps it hot
        // for the call's lifetime, so later subscribers get the last activation time instead of
        // restarting the source.
        ActivationTimeStream = callInfoService.CreateActivationTimeStream(_call.GetCallStateStream())
            .Replay(1)
            .RefCount();
        ActivationTimeStream.Subscribe().DisposeWith(_subscription);

        // confirm the attended transfer if anything is in mergeCall
        _commitSubj
            .ConcatMap(_ => _mergeCallSubj.Take(1)
                .Do(callToMerge => { callToMerge?._call.MergeWith(_call); })
            )
            .Subscribe()
            .DisposeWith(_subscription);

        // SwitchMap drops the previous lookup on every call info update. With no SIP dialog id the
        // connection is null; otherwise the lookup starts with null, so consumers see no
        // connection until it resolves. DistinctUntilChanged then suppresses repeated equal
        // values.
        _lcStream = _call
            .GetCallInfoStream()
            .SwitchMap
            (
                info => info.SipDialogId == null
                    ? Observable.Return((LocConnection?)null)
                    : _lcService
                        .GetLocalConnection(_call.ProfileGuid, info.SipDialogId)
                        .StartWith((LocConnection?)null)
            )
            .DistinctUntilChanged()
            .Do(lc => _log.Verbose(
                messageTemplate: "LocalConnection of the {CallId} - {@LocalConnection}",
                propertyValue0: Id,
                propertyValue1: lc
            ))
            .Replay(1);

        LcStream = _lcStream;

        // Connected right away so the lookup runs from construction even when nobody outside
        // subscribes, and the replay always holds the current connection.
        _lcStream.Connect().DisposeWith(_subscription);

        // Must be subscribed before any ToggleRecord call, because _actionSubj is a plain Subject
        // and drops values that arrive with no subscriber.
        CreateActionHandlingStream()
            .Subscribe()
            .DisposeWith(_subscription);

        // Capabilities depend on the merge selection, the local connection and the call state. The
        // stream is replayed and connected, so GetCallCapabilities hands out the last known value
        // at once.
        _capabilitiesStream = callInfoService
            .CreateCallCapabilitiesStream(_profileGuid, _mergeCallSubj, _lcStream, GetCallStateStream())
            .Replay(1);

        _capabilitiesStream.Connect().DisposeWith(_subscription);

        // Subscribed here so conference handling runs even if nobody watches
        // PrivateConferenceCallIdStream.
        var confCallIdStream = callInfoService.CreateConferenceHandlingStream(
            _profileGuid, Id, _confCall, _lcStream, _log);

        confCallIdStream.Subscribe().DisposeWith(_subscription);

        PrivateConferenceCallIdStream = confCallIdStream
            .SelectNotNull(conf => conf.GetValue());

        // Combines the raw call info with the local connection, and is replayed and connected like
        // the capabilities stream.
        _resolvedInfoStream = callInfoService.CreateCallInfoStream(_profileGuid, _lcStream, _call.GetCallInfoStream(), _log)
            .Replay(1);

        _resolvedInfoStream.Connect().DisposeWith(_subscription);

        _resolvedInfoStream
            .Subscribe(info => { _log.Verbose("Call info {CallInfo}", info); })
            .DisposeWith(_subscription);

        // Cast to nullable to match the exposed stream type.
        SignalLevelStream = _call.SignalLevelStream.Select(signalLevel => (SignalLevel?)signalLevel);

        // divert processing
        callInfoService
            .CreateDivertProcessingStream(_profileGuid, _divertSubj, _lcStream, GetCallStateStream(), _log)
            .Subscribe()
            .DisposeWith(_subscription);

        // The subject starts at null, so nothing is emitted until Disconnect supplies a source.
        // Replay(1) gives later subscribers the last source while the stream has subscribers.
        DropSourceStream = _disconnectCommandSource
            .Where(x => x.HasValue)
            .Select(x => x!.Value)
            .Replay(1)
            .RefCount();
    }

    public string Id => _call.Id;
    public ICallAttachedData AttachedData => _call.InitData.AttachedData;

    #region Record class & LcCallInfo

    private record LcCallInfo(string Name, string Number, Uri CrmUrl);

    private record ConfInfo(string Name, int Id);
    #endregion

    public IObservable<DateTime?>                ActivationTimeStream { get; }
    public IObservable<LocConnection?>           LcStream             { get; }
    public IObservable<SignalLevel?>             SignalLevelStream    { get; }
    /// <summary>
    /// Activate and the other commands below return silently after Dispose instead of reaching the
    /// core call.
    /// </summary>
    public void Activate()
    {
        if (_disposed)
        {
            return;
        }

        _log.Debug("Activate {CallId}", Id);

        _call.Activate();
    }

    public void DivertToVoicemail()
    {
        if (_disposed)
        {
            return;
        }

        _log.Debug("DivertToVoicemail {CallId}", Id);

        _call.DivertToVoicemail();
    }

    public void Disconnect(CommandSource commandSource)
    {
        if (_disposed)
        {
            return;
        }

        // The source is published before the core disconnect, so DropSourceStream subscribers
        // already know the reason when the call drops.
        _disconnectCommandSource.OnNext(commandSource);

        _log.Debug(
            messageTemplate: "Disconnect {CallId}, source {DisconnectSource}",
            propertyValue0: Id,
            propertyValue1: commandSource
        );

        _call.Disconnect();
    }

    private readonly IConnectableObservable<CallCapabilities>   _capabilitiesStream;
    public IObservable<CallCapabilities> GetCallCapabilities()
    {
        if (_disposed)
        {
            // After disposal the getters return empty streams rather than the disconnected
            // replays.
            return Observable.Empty<CallCapabilities>();
        }

        return _capabilitiesStream;
    }

    private readonly IConnectableObservable<CallInfo>           _resolvedInfoStream;
    public IObservable<CallInfo> GetResolvedCallInfoStream()
    {
        if (_disposed)
        {
            return Observable.Empty<CallInfo>();
        }

        return _resolvedInfoStream;
    }

    private readonly IConnectableObservable<LocConnection?>  _lcStream;
    /// <summary>
    /// Unlike the other getters, this returns the core call's stream directly, without a replay.
    /// </summary>
    public IObservable<CallState> GetCallStateStream()
    {
        if (_disposed)
        {
            return Observable.Empty<CallState>();
        }

        return _call.GetCallStateStream();
    }

    public void Hold()
    {
        if (_disposed)
        {
            return;
        }

        _log.Debug("Hold {CallId}", Id);

        _call.Hold();
    }

    public void SendDtmf(char code)
    {
        if (_disposed)
        {
            return;
        }

        _log.Debug("SendDtmf '{DtmfCode}' {CallId}", code, Id);

        _call.SendDtmf(code);
    }

    public void ToggleHold()
    {
        if (_disposed)
        {
            return;
        }

        _log.Debug("ToggleHold {CallId}", Id);

        _call.ToggleHold();
    }

    public void ToggleMute()
    {
        if (_disposed)
        {
            return;
        }

        _log.Debug("ToggleMute {CallId}", Id);

        _call.ToggleMute();
    }

    public void ToggleRecord()
    {
        if (_disposed)
        {
            return;
        }

        _log.Debug("ToggleRecord {CallId}", Id);
        // Recording is not called directly but queued through the action subject, so toggles run
        // one after another.
        _actionSubj.OnNext(CallAction.ToggleRecord);
    }

    public void CreatePrivateConference(ICall call)
    {
        if (_disposed)
        {
            return;
        }

        _log.Debug("CreatePrivateConference {CallId} => {AnotherCallId}", Id, call.Id);

        // Only reached after the disposed check; a foreign ICall implementation throws here.
        if (call is not CallImpl casted)
        {
            throw new ArgumentException("only instances of the CoreImpl are supported");
        }

        _confCall.OnNext(casted);
    }

    public void DivertTo(string number)
    {
        if (_disposed)
        {
            return;
        }

        _divertSubj.OnNext(number);
    }

    public IObservable<string> PrivateConferenceCallIdStream { get; }

    #region Transfer

    public void Transfer(string number)
    {
        if (_disposed)
        {
            return;
        }

        _log.Debug("Transfer number={TransferNumber} {CallId}", number, Id);

        _call.Transfer(number);
    }

    /// <summary>
    /// Set by Dispose and checked at the start of each public command.
    /// </summary>
    private bool _disposed;
    public void Dispose()
    {
        _log.Debug("Dispose");

        // Dispose has no guard of its own, so a second call logs again and runs the clean-up
        // again.
        _disposed = true;
        _subscription.Dispose();
        // Clears the partner's selection so it no longer points at this disposed call; this call's
        // own selection is left as it was.
        _mergeCallSubj.Value?.SelectForAttTransfer(null);
    }

    /// <summary>
    /// Selection is made symmetric. For A.SelectForAttTransfer(B), A's subject becomes B; B's value
    /// is not A, so B.SelectForAttTransfer(A) runs, and B's subject becomes A. In that nested call
    /// A's value is already B, so the recursion stops. Passing null clears only this side.
    /// </summary>
    public void SelectForAttTransfer(ICall? call)
    {
        if (_disposed)
        {
            return;
        }

        if (call != null)
        {
            if (call is not CallImpl casted)
            {
                throw new ArgumentException("must be an instance of CallImpl", nameof(call));
            }

            // Ids are compared, so a different instance with the same Id is rejected too.
            if (call.Id == Id)
            {
                throw new ArgumentException("attempt to merge the confStateId with itself");
            }

            // select the new call
            _mergeCallSubj.OnNext(casted);

            // if this call is not selected as a merge item
            // for the incoming call,
            // set this call as a merge item for incoming call
            if (casted._mergeCallSubj?.Value?.Id != Id)
            {
                casted.SelectForAttTransfer(this);
            }
        }
        else
        {
            _mergeCallSubj.OnNext(null);
        }
    }

    public void CommitAttTransfer()
    {
        if (_disposed)
        {
            return;
        }

        // The commit pipeline takes the current merge selection once and, when it is not null,
        // merges the selected call's core call with this one; with nothing selected, committing
        // does nothing.
        _commitSubj.OnNext(Unit.Default);
    }
    #endregion

    public IObservable<CommandSource> DropSourceStream { get; }
    #region Action

    private enum CallAction
    {
        ToggleRecord
    }

    /// <summary>
    /// ConcatMap runs one action at a time. ToggleRecord reads the current local connection once,
    /// and a null connection raises an error inside the pipeline instead of calling the recording
    /// service. The outcome is logged at Error when the Result is a failure and at Debug otherwise.
    /// </summary>
    private IObservable<Result<Unit>> CreateActionHandlingStream()
    {
        return _actionSubj
            .ConcatMap(action => (
                    action switch
                    {
                        CallAction.ToggleRecord => _lcStream.Take(1)
                            .SwitchMap(lc => lc == null
                                ? throw new Exception("Failed to toggle recording - local connection is not available")
                                : _recordingService.ToggleRecordState(_call.ProfileGuid, lc)),
                        _ => throw new ArgumentException("Unknown confStateId action", nameof(action))
                    }
                )
                .ToResult()
                .Do(result => _log.Write(
                    level: result.IsFailure() ? Serilog.Events.LogEventLevel.Error : Serilog.Events.LogEventLevel.Debug,
                    messageTemplate: "Call action result {CallActionResult}",
                    propertyValue: result
                ))
            );
    }
    #endregion
}
