/*
 * Wraps one engine call, either placed through a Line or handed in as an incoming call, and
 * exposes it as Rx streams of state, info and signal level. Engine callbacks OnStateChange and
 * OnInfoChange push into behavior subjects, which are observed on the main scheduler and replayed
 * to late subscribers. Commands such as Hold, Transfer or SendDtmf become action objects on a
 * subject. A ConcatMap pipeline runs each action on the Vce scheduler and waits for it to finish
 * before starting the next. Dispose stops the subscriptions and then releases the engine call, and
 * does so only once.
 */
#region

using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using Serilog;
using Vce.Bindings;
using RxCallState = _talraNo.Telephony.Core.CallState;
using Unit = System.Reactive.Unit;
using VceCallState = Vce.Bindings.CallState;

#endregion

namespace _talraNo.Telephony.Core;

public class CoreCallImpl : CallListener, ICoreCall
{
    /// <summary>
    /// Its arguments are ordered status, recovering, muted, as in OnStateChange. Being a
    /// BehaviorSubject, it gives subscribers a value before the engine has reported any state.
    /// </summary>
    private readonly BehaviorSubject<CallState> _callStateSubject =
        new(new CallState(CallStatus.Initialization, false, false));

    private readonly Direction _direction;
    private readonly BehaviorSubject<CoreCallInfo> _infoSubject;

    /// <summary>
    /// Tags this instance's logger. It is disposed together with _subscriptions.
    /// </summary>
    private readonly InstanceCounter<CoreCallImpl> _instanceCounter = new();
    private readonly Line _line;
    private readonly Serilog.ILogger _log;

    private readonly ISchedulerProvider _schedulerProvider;

    private readonly CompositeDisposable _subscriptions = new();

    private readonly Call _vceCall;
    /// <summary>
    /// A plain Subject keeps no buffer. Actions posted after Dispose has removed the processing
    /// subscription have no observer and are dropped.
    /// </summary>
    private readonly Subject<IVceCallAction> _actionSubj = new();
    private readonly IObservable<CallState> _callStateStream;
    private readonly IObservable<CoreCallInfo> _callInfoStream;
    private readonly IObservable<Unit> _actionProcessingStream;
    /// <summary>
    /// Only Disconnect and Dispose read this flag.
    /// </summary>
    private bool _isDisposed;

    public CoreCallImpl(
        string profileGuid,
        int lineInstanceId,
        Line line,
        CallInitData initData,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory)
    {
        _direction = Direction.Outgoing;
        ProfileGuid = profileGuid;

        _log = loggerFactory.GetForInstance<CoreCallImpl>(_instanceCounter);
        _instanceCounter.DisposeWith(_subscriptions);

        // The engine calls back into this object as the listener, so the subjects used in
        // OnStateChange and OnInfoChange are field initialisers or must exist before any callback
        // arrives; _callStateSubject is a field initialiser and _infoSubject is made first for that
        // reason.
        _infoSubject = new BehaviorSubject<CoreCallInfo>(
            new CoreCallInfo(_direction, initData.Number, initData.Name, null));

        // When MakeCall returns null, construction stops here. By then only _infoSubject and the
        // fields set above have been assigned.
        _vceCall = line.MakeCall(initData.Number, this)
                   ?? throw new ArgumentException("Failed to create a call");

        _line = line;
        InitData = initData;
        _schedulerProvider = schedulerProvider;

        _callStateStream = CreateCallStateStream();
        _actionProcessingStream = CreateActionProcessingStream();
        // A handler-less Subscribe keeps the action queue running for the object's lifetime.
        // Adding it to _subscriptions means Dispose ends action processing.
        _actionProcessingStream.Subscribe().DisposeWith(_subscriptions);

        // Replay(1).RefCount() shares one main-thread pipeline among subscribers. It connects on
        // the first subscriber and disconnects when the last one leaves. Because the source is a
        // BehaviorSubject, the latest info is replayed again on reconnect.
        _callInfoStream = _infoSubject.ObserveOn(_schedulerProvider.Main)
            .Replay(1).RefCount();

        // Connected eagerly, so signal tracking starts at construction even with no subscriber.
        // This also keeps the state stream's RefCount connected for the object's lifetime.
        var signalLevelConnectable = CreateSignalLevelStream().Replay(1);
        signalLevelConnectable.Connect().DisposeWith(_subscriptions);
        SignalLevelStream = signalLevelConnectable;

        _log.Debug("Created outgoing call by Line {LineInstanceId}, callId={CallId}", lineInstanceId, Id);
    }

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

        // An incoming call starts with an empty number and name. Real values arrive later through
        // OnInfoChange.
        InitData = new CallInitData(string.Empty, string.Empty, null);

        _infoSubject = new BehaviorSubject<CoreCallInfo>(
            new CoreCallInfo(_direction, InitData.Number, InitData.Name, null));

        _callStateStream = CreateCallStateStream();
        _actionProcessingStream = CreateActionProcessingStream();
        _actionProcessingStream.Subscribe().DisposeWith(_subscriptions);

        // The listener is attached only after the subjects and streams its callbacks feed into
        // exist.
        _vceCall.SetCallListener(this);

        _callInfoStream = _infoSubject.ObserveOn(_schedulerProvider.Main)
            .Replay(1).RefCount();

        var signalLevelConnectable = CreateSignalLevelStream().Replay(1);
        signalLevelConnectable.Connect().DisposeWith(_subscriptions);
        SignalLevelStream = signalLevelConnectable;

        _log.Debug("Created incoming call by Line {LineInstanceId}, callId={CallId}", lineInstanceId, Id);
    }

    /// <summary>
    /// A locally generated GUID, not an engine identifier. It is initialised before the constructor
    /// body runs, so the creation log can already print it.
    /// </summary>
    public string Id { get; } = Guid.NewGuid().ToString();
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

    public void DivertToVoicemail()
    {
        _log.Debug("Divert");
        _actionSubj.OnNext(IVceCallAction.Divert.Instance);
    }

    public void Disconnect()
    {
        // The other commands have no such check. After disposal they fall on a subject with no
        // observer.
        if (_isDisposed)
        {
            _log.Warning("Disconnect - Core call has been disposed already");
            return;
        }

        _log.Debug("Disconnect");
        _actionSubj.OnNext(IVceCallAction.Drop.Instance);
    }

    public override void OnStateChange(VceCallState state)
    {
        // This runs on the engine's callback thread; CreateCallStateStream moves delivery to the
        // main scheduler. An unknown engine status makes ConvertCallStatus throw here, inside the
        // callback.
        var newCallState = new CallState(ConvertCallStatus(state.status), state.is_recovering, state.is_muted);
        _log.Debug("OnStateChange state={NewCallState}", newCallState);
        _callStateSubject.OnNext(newCallState);
    }

    public override void OnInfoChange(CallInfo info)
    {
        var sipDialogInfo = info.sip_dialog_info;
        // A dialog id is built only when the engine supplies dialog info; otherwise it stays null.
        SipDialogId? sipDialogId = sipDialogInfo != null
            ? new SipDialogId(sipDialogInfo.call_id, sipDialogInfo.from_tag, sipDialogInfo.to_tag)
            : null;

        var coreInfo = new CoreCallInfo(_direction, info.number, info.name, sipDialogId);
        _log.Debug("OnInfoChange state={CallInfo}", coreInfo);
        _infoSubject.OnNext(coreInfo);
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
    
    public void MergeWith(ICoreCall anotherCall)
    {
        // Merging needs the concrete type because the queued action reaches into the other call's
        // private _vceCall.
        var coreCallImpl = anotherCall as CoreCallImpl ??
                           throw new ArgumentException("Expexted an instance of CoreCallImpl", nameof(anotherCall));
        _actionSubj.OnNext(new IVceCallAction.MergeCalls(coreCallImpl));
    }

    /// <summary>
    /// Engine Hold maps to OnHold and Held maps to Held. No engine status maps to InConference.
    /// </summary>
    private static CallStatus ConvertCallStatus(Vce.Bindings.CallStatus status)
    {
        return status switch
        {
            Vce.Bindings.CallStatus.Initialization => CallStatus.Initialization,
            Vce.Bindings.CallStatus.Dialing => CallStatus.Dialing,
            Vce.Bindings.CallStatus.Ringing => CallStatus.Ringing,
            Vce.Bindings.CallStatus.Active => CallStatus.Active,
            Vce.Bindings.CallStatus.Hold => CallStatus.OnHold,
            Vce.Bindings.CallStatus.Held => CallStatus.Held,
            Vce.Bindings.CallStatus.Disconnected => CallStatus.Disconnected,
            _ => throw new ArgumentException($"Unknown vce status {status}")
        };
    }

    private IObservable<CallState> CreateCallStateStream()
    {
        return _callStateSubject.ObserveOn(_schedulerProvider.Main)
            .Replay(1).RefCount();
    }

    private IObservable<Unit> CreateActionProcessingStream()
    {
        // ConcatMap subscribes to the next action's stream only after the previous one completes.
        // Engine calls from rapid user input are therefore never overlapped.
        return _actionSubj.ConcatMap(action =>
        {
            _log.Debug("Start processing {CallAction}", action);
            IObservable<Unit> stream = action switch
            {
                IVceCallAction.Activate => DoOnVce(() => _vceCall.Activate()),
                IVceCallAction.Hold => DoOnVce(() => _vceCall.Hold()),
                IVceCallAction.ToggleHold => DoOnVce(() => _vceCall.ToggleHold()),
                IVceCallAction.ToggleMute => DoOnVce(() => _vceCall.ToggleMute()),
                IVceCallAction.Dtmf dtmfAction => DoOnVce(() =>
                    _vceCall.SendDtmf(Convert.ToInt32(dtmfAction.Code), DtmfType.Rfc2833)),
                IVceCallAction.Transfer transferAction => DoOnVce(() => _vceCall.Transfer(transferAction.Number)),
                IVceCallAction.MergeCalls mergeAction => DoOnVce(() =>
                    _vceCall.AttendantTransfer(mergeAction.AnotherCall._vceCall)),
                IVceCallAction.Divert => DoOnVce(() => _vceCall.DivertToVoicemail()),
                IVceCallAction.Drop => DoOnVce(() => _vceCall.Disconnect()),
                _ => throw new InvalidOperationException($"Unknown action {action}")
            };
            // Errors are handled on each action's inner stream. The handler only ever sees one
            // engine call's failure, and the outer queue stays subscribed for later actions.
            return stream.OnErrorComplete(e =>
            {
                _log.Error(e, "ActionProcessing stream error");
            });
        });
    }

    /// <summary>
    /// Polling starts the first time the status becomes Ringing, Active, OnHold or InConference;
    /// Take(1) ignores any later statuses. After that, the quality rating is read at 1 s, 2 s, 3 s
    /// and so on on the Vce scheduler, and polling continues until Dispose. StartWith gives Good at
    /// once, and DistinctUntilChanged passes only changes. For example, the sequence Good, Poor,
    /// Poor, Good emits Good, Poor, Good.
    /// </summary>
    private IObservable<SignalLevel> CreateSignalLevelStream()
    {
        return _callStateStream
            .Select(state => state.Status)
            .DistinctUntilChanged()
            .Where(status => status
                is CallStatus.Ringing
                or CallStatus.Active
                or CallStatus.OnHold
                or CallStatus.InConference)
            .Take(1)
            .SwitchMap(_ => Observable.Timer(TimeSpan.FromSeconds(1), _schedulerProvider.Vce)
                .Concat(Observable.Interval(TimeSpan.FromSeconds(1), _schedulerProvider.Vce))
                .ObserveOn(_schedulerProvider.Vce)
                .Select(_ => _vceCall.GetQualityRating() switch
                {
                    QualityRating.NoAudio => SignalLevel.None,
                    QualityRating.Poor => SignalLevel.Poor,
                    QualityRating.Average => SignalLevel.Average,
                    QualityRating.Good => SignalLevel.Good,
                    _ => SignalLevel.None
                }))
            .StartWith(SignalLevel.Good)
            .DistinctUntilChanged()
            .ObserveOn(_schedulerProvider.Main);
    }

    /// <summary>
    /// The action runs when the stream is subscribed, on the Vce scheduler. Completion is delivered
    /// on Main, so the next queued action starts only after the main scheduler sees this one
    /// finish.
    /// </summary>
    private IObservable<Unit> DoOnVce(Action action)
    {
        return RxExtensions.EmptyFromAction(action)
            .SubscribeOn(_schedulerProvider.Vce)
            .ObserveOn(_schedulerProvider.Main);
    }

    /// <summary>
    /// Subscriptions are disposed before the engine call. This stops the signal poll, which calls
    /// GetQualityRating on _vceCall, before that call is released. The flag makes repeated calls do
    /// nothing.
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

    /// <summary>
    /// The char is later passed through Convert.ToInt32, which yields its UTF-16 code. For example,
    /// '5' is sent as 53.
    /// </summary>
    public void SendDtmf(char code)
    {
        _actionSubj.OnNext(new IVceCallAction.Dtmf(code));
    }

    public IObservable<SignalLevel> SignalLevelStream { get; }

    /// <summary>
    /// Actions are matched by type in CreateActionProcessingStream. Those without data are
    /// singletons reached through Instance; those with data are records.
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
}
