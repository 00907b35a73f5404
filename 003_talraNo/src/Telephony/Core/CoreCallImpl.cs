/*
 * Wraps one engine call object from the Vce bindings as an ICoreCall, turning the engine's
 * listener callbacks into observable state and info streams and turning user commands into engine
 * calls. Each command becomes an action object pushed into a subject. The actions are processed
 * one at a time by ConcatMap, each running on the Vce scheduler and completing on Main. State and
 * info are held in behavior subjects whose replayed streams deliver on Main, and a signal level
 * stream starts polling call quality once the call first reaches a connected status. Dispose stops
 * all subscriptions and then disposes the engine call.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _BRIVOLIA.Vce.Bindings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using Serilog;
using Vce = _BRIVOLIA.Vce;

namespace _talraNo.Telephony.Core;

public class CoreCallImpl : CallListener, ICoreCall
{
    /// <summary>
    /// Closed set of commands queued on _actionSubj; the singleton classes carry no data, the
    /// records carry the single argument their engine call needs.
    /// </summary>
    private interface IVceCallAction
    {
        public sealed class Activate : IVceCallAction
        {
            public static readonly Activate Instance = new();
        }

        public sealed class Hold : IVceCallAction
        {
            public static readonly Hold Instance = new();
        }

        public sealed class ToggleHold : IVceCallAction
        {
            public static readonly ToggleHold Instance = new();
        }

        public sealed class ToggleMute : IVceCallAction
        {
            public static readonly ToggleMute Instance = new();
        }

        public sealed record Dtmf(char Code) : IVceCallAction;

        public sealed record Transfer(string Number) : IVceCallAction;

        /// <summary>
        /// Holds the other wrapper rather than its engine call; the processing stream reads that
        /// call's private _vceCall when the merge runs.
        /// </summary>
        public sealed record MergeCalls(CoreCallImpl AnotherCall) : IVceCallAction;

        public sealed class Divert : IVceCallAction
        {
            public static readonly Divert Instance = new();
        }

        public sealed class Drop : IVceCallAction
        {
            public static readonly Drop Instance = new();
        }
    }

    public string Id { get; } = Guid.NewGuid().ToString();

    /// <summary>
    /// Seeded with Initialization and all three flags false, so subscribers get a value before the
    /// engine's first state callback.
    /// </summary>
    private readonly BehaviorSubject<CallState> _callStateSubject =
        new(new CallState(CallStatus.Initialization, false, false, false));

    /// <summary>
    /// A plain subject keeps nothing, so an action pushed while the processing subscription is
    /// absent, as after Dispose, reaches no one.
    /// </summary>
    private readonly Subject<IVceCallAction> _actionSubj = new();
    private readonly CompositeDisposable _subscriptions = new();
    private readonly Call _vceCall;
    private readonly IObservable<CallState> _callStateStream;

    private readonly IObservable<Unit> _actionProcessingStream;
    private readonly Line _line;

    private readonly ISchedulerProvider _schedulerProvider;
    private readonly BehaviorSubject<CoreCallInfo> _infoSubject;
    private readonly ILogger _log;
    private readonly IObservable<CoreCallInfo> _callInfoStream;

    private readonly Direction _direction;
    /// <summary>
    /// Tags this instance's logger and is disposed together with the subscriptions.
    /// </summary>
    private readonly InstanceCounter<CoreCallImpl> _instanceCounter = new(); // for debugging only
    /// <summary>
    /// Set only in Dispose; it makes repeated Dispose calls do nothing, and it makes Disconnect log
    /// a warning and return.
    /// </summary>
    private bool _isDisposed;

    /// <summary>
    /// Outgoing call: initCall receives this object as the listener and returns the engine call it
    /// created, so the listener is attached at creation.
    /// </summary>
    public CoreCallImpl(
        string profileGuid,
        int lineInstanceId,
        Line line,
        Func<CallListener, Call> initCall,
        CallInitData initData,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory)
    {
        _direction = Direction.Outgoing;

        ProfileGuid = profileGuid;
        _log = loggerFactory.GetForInstance<CoreCallImpl>(_instanceCounter);
        _instanceCounter.DisposeWith(_subscriptions);

        _line = line;
        InitData = initData;

        _schedulerProvider = schedulerProvider;
        // Seeded from the dial data with no SIP dialog id until the engine reports info.
        _infoSubject = new BehaviorSubject<CoreCallInfo>(new CoreCallInfo(_direction, initData.Number, initData.Name, null));
        // Made once the info subject exists: the engine may report info as soon as the call starts.
        _vceCall = initCall(this);

        _callStateStream = CreateCallStateStream();
        _actionProcessingStream = CreateActionProcessingStream();
        
        // An empty Subscribe keeps the action queue alive for the call's lifetime; without it,
        // pushed actions would have no observer and be lost.
        _actionProcessingStream.Subscribe().DisposeWith(_subscriptions);
        // Replay(1).RefCount() shares one Main-scheduler subscription among all subscribers and
        // gives a late subscriber the latest info while the shared subscription is connected.
        _callInfoStream = _infoSubject.ObserveOn(_schedulerProvider.Main)
            .Replay(1)
            .RefCount();

        // Connected immediately rather than ref-counted, so status tracking and polling do not
        // wait for a subscriber; the connection is released in Dispose.
        var signalStreamConnectable = CreateSignalLevelStream().Replay(1);
        signalStreamConnectable.Connect().DisposeWith(_subscriptions);
        
        SignalLevelStream = signalStreamConnectable;
        
        _log.Debug(
            "Created outgoing call by Line {LineInstanceId}, callId={CallId}",
            lineInstanceId, Id);

    }

    /// <summary>
    /// Incoming call: the engine call already exists, so the streams are built first and the
    /// listener is attached afterwards.
    /// </summary>
    public CoreCallImpl(
        string profileGuid,
        int lineInstanceId,
        Line line,
        Call incomingCall,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory)
    {
        _direction = Direction.Incoming;

        ProfileGuid = profileGuid;
        _log = loggerFactory.GetForInstance<CoreCallImpl>(_instanceCounter);
        _instanceCounter.DisposeWith(_subscriptions);

        _line = line;
        _vceCall = incomingCall;
        _schedulerProvider = schedulerProvider;

        // Number and name stay at the default values until the first OnInfoChange.
        InitData = CallInitData.Default;
        _infoSubject = new BehaviorSubject<CoreCallInfo>(new CoreCallInfo(_direction, InitData.Number, InitData.Name, null));

        _callStateStream = CreateCallStateStream();
        _actionProcessingStream = CreateActionProcessingStream();
        
        _actionProcessingStream.Subscribe().DisposeWith(_subscriptions);

        // note we must first initialize all fields, and only then set self as call's listener to avoid race conditions
        _vceCall.SetCallListener(this);
        
        _callInfoStream = _infoSubject.ObserveOn(_schedulerProvider.Main)
            .Replay(1)
            .RefCount();
        
        var signalStreamConnectable = CreateSignalLevelStream().Replay(1);
        signalStreamConnectable.Connect().DisposeWith(_subscriptions);
        
        SignalLevelStream = signalStreamConnectable;
        
        _log.Debug(
            "Created incoming call by Line {LineInstanceId}, callId={CallId}",
            lineInstanceId, Id);
    }

    public CallInitData InitData { get; }
    public Direction Direction => _direction;
    public string ProfileGuid { get; }

    public void Hold()
    {
        _log.Debug("Hold");
        _actionSubj.OnNext(IVceCallAction.Hold.Instance);
    }

    public void Activate()
    {
        _log.Debug("Activate");
        _actionSubj.OnNext(IVceCallAction.Activate.Instance);
    }

    public void SendDtmf(char code)
    {
        _actionSubj.OnNext(new IVceCallAction.Dtmf(code));
    }

    public void DivertToVoicemail()
    {
        _log.Debug("Divert");
        _actionSubj.OnNext(IVceCallAction.Divert.Instance);
    }

    /// <summary>
    /// Only this command checks _isDisposed; the other commands push into the subject
    /// unconditionally.
    /// </summary>
    public void Disconnect()
    {
        if (_isDisposed)
        {
            _log.Warning("Disconnect - Core call has been disposed already");
            return;
        }

        _log.Debug("Disconnect");

        _actionSubj.OnNext(IVceCallAction.Drop.Instance);
    }

    /// <summary>
    /// Engine callback; the new state is published to the subject here and reaches subscribers on
    /// Main through the replayed stream. An unknown engine status makes ConvertCallStatus throw out
    /// of this callback.
    /// </summary>
    public override void OnStateChange(Vce.Bindings.CallState state)
    {
        var coreState = new CallState(ConvertCallStatus(state.status), state.is_recovering, state.is_muted,
            state.is_transferring);

        _log.Debug("OnStateChange state={NewCallState}", coreState);
        _callStateSubject.OnNext(coreState);
    }

    /// <summary>
    /// A SipDialogId is built only when the engine supplies dialog info; otherwise the update
    /// carries null.
    /// </summary>
    public override void OnInfoChange(Vce.Bindings.CallInfo info)
    {
        var src = info.sip_dialog_info;
        SipDialogId? sipDialogInfo = null;
        if (src != null)
        {
            sipDialogInfo = new SipDialogId(src.call_id, src.from_tag, src.to_tag);
        }

        var callInfoUpdate = new CoreCallInfo(_direction, info.number, info.name, sipDialogInfo);

        _log.Debug("OnInfoChange state={CallInfo}", callInfoUpdate);
        _infoSubject.OnNext(callInfoUpdate);
    }

    public IObservable<CoreCallInfo> GetCallInfoStream()
    {
        return _callInfoStream;
    }

    public IObservable<CallState> GetCallStateStream()
    {
        return _callStateStream;
    }

    public void ToggleMute()
    {
        _actionSubj.OnNext(IVceCallAction.ToggleMute.Instance);
    }

    public void ToggleHold()
    {
        _actionSubj.OnNext(IVceCallAction.ToggleHold.Instance);
    }

    public void Transfer(string number)
    {
        _actionSubj.OnNext(new IVceCallAction.Transfer(number));
    }

    /// <summary>
    /// Rejects other ICoreCall types because the merge needs the other call's engine object; the
    /// merge runs as an attended transfer from this call to that one.
    /// </summary>
    public void MergeWith(ICoreCall anotherCall)
    {
        if (anotherCall is not CoreCallImpl anotherCallImpl)
        {
            throw new ArgumentException("Expected an instance of CoreCallImpl", nameof(anotherCall));
        }

        _actionSubj.OnNext(new IVceCallAction.MergeCalls(anotherCallImpl));
    }

    /// <summary>
    /// Mind the hold naming: engine Holding maps to Held and HeldByMe maps to OnHold. No engine
    /// status maps to Transferring.
    /// </summary>
    private static CallStatus ConvertCallStatus(Vce.Bindings.CallStatus status)
    {
        switch (status)
        {
            case Vce.Bindings.CallStatus.eCSInit:
                return CallStatus.Initialization;
            case Vce.Bindings.CallStatus.eCSRinging:
                return CallStatus.Ringing;
            case Vce.Bindings.CallStatus.eCSDialing:
                return CallStatus.Dialing;
            case Vce.Bindings.CallStatus.eCSActive:
                return CallStatus.Active;
            case Vce.Bindings.CallStatus.eCSHeldByMe:
                return CallStatus.OnHold;
            case Vce.Bindings.CallStatus.eCSHolding:
                return CallStatus.Held;
            case Vce.Bindings.CallStatus.eCSDisconnected:
                return CallStatus.Disconnected;
            default:
                throw new ArgumentException($"Unknown vce status {status}");
        }
    }

    /// <summary>
    /// Same sharing as the info stream: each new subscriber first receives the current state held
    /// by the behavior subject.
    /// </summary>
    private IObservable<CallState> CreateCallStateStream()
    {
        return _callStateSubject.ObserveOn(_schedulerProvider.Main)
            .Replay(1)
            .RefCount();
    }

    /// <summary>
    /// ConcatMap subscribes to an action's observable only after the previous one completes, so
    /// calling Hold and then Activate always runs Hold on the engine first.
    /// </summary>
    private IObservable<Unit> CreateActionProcessingStream()
    {
        return _actionSubj.ConcatMap(action =>
        {
            _log.Debug("Start processing {CallAction}", action);

            // For DTMF, Convert.ToInt32 on a char gives its UTF-16 code, e.g. '5' becomes 53 and
            // '#' becomes 35, sent as the eDtmfInfo type.
            IObservable<Unit> res = action switch
            {
                IVceCallAction.Activate =>
                    DoOnVce(() => _vceCall.Activate()),
                IVceCallAction.Hold =>
                    DoOnVce(() => _vceCall.Hold()),
                IVceCallAction.ToggleHold =>
                    DoOnVce(() => _vceCall.ToggleHold()),
                IVceCallAction.ToggleMute =>
                    DoOnVce(() => _vceCall.ToggleMute()),
                IVceCallAction.Dtmf dtmf =>
                    DoOnVce(() => _vceCall.SendDtmf(Convert.ToInt32(dtmf.Code), Vce.Bindings.DtmfType.eDtmfInfo)),
                IVceCallAction.Transfer transfer =>
                    DoOnVce(() => _vceCall.Transfer(transfer.Number)),
                IVceCallAction.MergeCalls mergeCalls =>
                    DoOnVce(() => _vceCall.AttendantTransfer(mergeCalls.AnotherCall._vceCall)),
                IVceCallAction.Divert =>
                    DoOnVce(() => _vceCall.DivertToVoicemail()),
                IVceCallAction.Drop =>
                    DoOnVce(() => _vceCall.Disconnect()),
                _ => throw new InvalidOperationException($"Unknown action {action}")
            };

            // Logs a failed action and turns its error into completion, so the queue moves on to
            // the next action instead of terminating the whole processing stream.
            return res.OnErrorComplete(e => { _log.Error(e, "ActionProcessing stream error"); });
        });
    }

    /// <summary>
    /// Take(1) fires on the first connected status (OnHold, Held, Active or Transferring); polling
    /// then reads quality after one second and every second after that, and later status changes do
    /// not stop it. StartWith gives Good at once and DistinctUntilChanged drops repeats, e.g.
    /// readings Good, Good, Poor emit only Poor after the initial Good.
    /// </summary>
    private IObservable<SignalLevel> CreateSignalLevelStream()
    {
        return _callStateStream.Select(state => state.Status)
            .DistinctUntilChanged()
            .Where(status =>
                status is CallStatus.OnHold or CallStatus.Held or CallStatus.Active or CallStatus.Transferring)
            .Take(1)
            .SwitchMap(_ => Observable.Timer(TimeSpan.FromSeconds(1), _schedulerProvider.Vce)
                .Concat(Observable.Interval(TimeSpan.FromSeconds(1), _schedulerProvider.Vce))
                .ObserveOn(_schedulerProvider.Vce)
                .Select(_ =>
                {
                    // Queried on the Vce scheduler; any rating outside the four known values is
                    // reported as None.
                    var rate = _vceCall.GetQualityRating();
                    return rate switch
                    {
                        QualityRating.eQRNone => SignalLevel.None,
                        QualityRating.eQRPoor => SignalLevel.Poor,
                        QualityRating.eQRAverage => SignalLevel.Average,
                        QualityRating.eQRGood => SignalLevel.Good,
                        _ => SignalLevel.None
                    };
                }))
            .StartWith(SignalLevel.Good)
            .DistinctUntilChanged()
            .ObserveOn(_schedulerProvider.Main)
            ;
    }

    /// <summary>
    /// Runs the engine action when subscribed, on the Vce scheduler, and delivers its completion on
    /// Main, where the action queue continues.
    /// </summary>
    private IObservable<Unit> DoOnVce(Action action)
    {
        return RxExtensions.EmptyFromAction(action)
            .SubscribeOn(_schedulerProvider.Vce)
            .ObserveOn(_schedulerProvider.Main);
    }

    /// <summary>
    /// Subscriptions are disposed before the engine call, which stops the action queue and quality
    /// polling, and then the base listener is disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!_isDisposed)
        {
            _log.Debug("Disposed");

            _isDisposed = true;
            _subscriptions.Dispose();
            _vceCall?.Dispose();

            base.Dispose(disposing);
        }
    }

    public IObservable<SignalLevel> SignalLevelStream { get; }
}
