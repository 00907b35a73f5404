/*
 * LineImpl wraps a native Vce Line and publishes its listener callbacks as Rx streams for line
 * state, calls and reprovisioning requests. Connection and registration callbacks set two flags
 * and push a combined state into a behavior subject, which is deduplicated, moved to the Main
 * scheduler and replayed to late subscribers. MakeCall creates outgoing calls on the Vce
 * scheduler, and incoming calls pass through a subject that adds them to CallStorage on the same
 * scheduler. Shutdown drops calls, unregisters the line and stops subscriptions. Free then tears
 * the object down, and both assert they run on the Vce thread.
 */
using System.Collections.Immutable;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using Serilog;
using Destructurama.Attributed;
using Vce.Bindings;

namespace _talraNo.Telephony.Core;

public class LineImpl : LineListener, ILine
{
    readonly ILoggerFactory                  _loggerFactory;
    readonly IAsserts                        _asserts;
    readonly ILogger                         _log;
    readonly ISchedulerProvider              _schedulerProvider;
    /// <summary>
    /// Holds the instance counter and the incoming-call pipeline. Shutdown and Free both dispose
    /// it, and a second Dispose on a CompositeDisposable does nothing.
    /// </summary>
    readonly CompositeDisposable             _subscriptions           = [];
    /// <summary>
    /// Seeded with a disconnected, unregistered state, so subscribers get a value before any native
    /// callback arrives.
    /// </summary>
    readonly BehaviorSubject<ILine.State>    _stateSubject            = new(new ILine.State(false, false));
    readonly IObservable<ILine.State>        _stateStream;
    readonly Subject<CoreCallImpl>           _incomingCallSubj        = new();
    readonly CallStorage _callStorage;
    readonly Subject<string>                 _invalidCredSubj         = new(); // arg - profileGuid.
    readonly Line                            _line;
    readonly string                          _profileGuid;
    readonly string                          _lineId;
    readonly InstanceCounter<LineImpl>       _instanceCounter         = new();

    bool _disposed;
    bool _connected;
    bool _registered;
    bool _shuttingDown;

    public LineImpl
    (
        Engine                 engine,
        ISchedulerProvider     schedulerProvider,
        ILine.Config           config,
        ILoggerFactory         loggerFactory,
        IAsserts               asserts
    )
    {
        _schedulerProvider      = schedulerProvider;
        _loggerFactory          = loggerFactory;
        _asserts                = asserts;
        _log                    = loggerFactory.GetForInstance(_instanceCounter);

        _instanceCounter.DisposeWith(_subscriptions);

        _callStorage            = new CallStorage(schedulerProvider, _asserts);

        _profileGuid            = config.ProfileGuid;
        _lineId                 = $"[Line {config.Extension} - {config.Remotes.JoinToString(remote => remote.Host, ", ")}]";
        _log.Debug("Created {LineId}", _lineId);

        // Create a new line
        _line = engine.CreateLine(GetLineConfig(config), this)
                ?? throw new Exception("Failed to create a Line");
        // Registration is requested at once, and its outcome arrives later through
        // OnRegistrationState.
        _line.SetRegistration(true);

        // Storage is changed on the Vce scheduler, matching MakeCall, so callbacks and requests
        // add calls on the same thread.
        _incomingCallSubj
            .ObserveOn(_schedulerProvider.Vce)
            .Do(incomingCall => _callStorage.Add(incomingCall))
            .Subscribe()
            .DisposeWith(_subscriptions);

        // DistinctUntilChanged drops callbacks that do not change either flag. Replay(1).RefCount
        // shares one upstream subscription and hands the latest state to each new subscriber.
        _stateStream       = _stateSubject
                                    .DistinctUntilChanged()
                                    .ObserveOn(_schedulerProvider.Main)
                                    .Replay(1)
                                    .RefCount();
    }

    // ILine async
    //---------------------------------------------------------------------------------------------

    public IObservable<ILine.State> GetLineStateStream() => _stateStream;

    public IObservable<ICoreCall> MakeCall(CallInitData initData)
        => RxExtensions.SingleFromAction(() =>
            {
                // The check runs when the returned observable is subscribed, on the Vce scheduler,
                // not when MakeCall is invoked.
                ObjectDisposedException.ThrowIf(_disposed || _shuttingDown, nameof(LineImpl));
                var call = new CoreCallImpl(_profileGuid, _instanceCounter.InstanceId, _line, initData, _schedulerProvider, _loggerFactory);
                _callStorage.Add(call);
                return call;
            })
            .SubscribeOn(_schedulerProvider.Vce)
            .ObserveOn(_schedulerProvider.Main);

    // LineListener Vce thread.
    //---------------------------------------------------------------------------------------------

    void OnStateChanged() => _stateSubject.OnNext(new ILine.State(_connected, _registered));

    public override void OnIncomingCall(Call call)
    {
        _log.Information("OnIncomingCall");
        // The call is built on the callback thread, but it is stored only after the subject hands
        // it to the Vce scheduler.
        var incomingCall = new CoreCallImpl(_profileGuid, _instanceCounter.InstanceId, _line, call, _schedulerProvider, _loggerFactory);
        _incomingCallSubj.OnNext(incomingCall);
    }

    public override void OnConnectionState(bool connected)
    {
        _log.Information("Connected={Connected}", connected);
        // The flag is kept so the published state always pairs the newest connection value with
        // the last registration value.
        _connected = connected;
        OnStateChanged();
    }

    public override void OnRegistrationState(bool registered)
    {
        _log.Information("Registered={Registered}", registered);
        _registered = registered;
        OnStateChanged();
    }

    public override void OnInvalidCredentials()
    {
        _log.Information("Invalid credentials detected!");
        _invalidCredSubj.OnNext(_profileGuid);
    }

    public void Shutdown()
    {
        // Repeat calls return early, and a line already freed is never shut down.
        if (_shuttingDown || _disposed) return;
        _asserts.AssertVceThread();
        _log.Debug("Shutting down");

        _callStorage.DropAll();
        _shuttingDown = true;
        _line.SetRegistration(false);
        _subscriptions.Dispose();
    }

    public void Free()
    {
        if (_disposed) return;
        _asserts.AssertVceThread();

        // Order matters.
        _line.DetachListener();

        _log.Debug("Disposed");
        _disposed = true;

        // Storage and subscriptions are released before the native line, and this object's own
        // Dispose runs last.
        _callStorage.Dispose();
        _subscriptions.Dispose();
        _line.Dispose();
        Dispose();   // This instance
    }

    public IObservable<ImmutableList<ICoreCall>> GetCallsStream() =>
            _callStorage.GetCallsStream().ObserveOn(_schedulerProvider.Main);

    /// <summary>
    /// Emits the profile GUID each time the native side reports invalid credentials.
    /// </summary>
    public IObservable<string> ReprovisionStream => _invalidCredSubj;

    public override string ToString() => _lineId;

    /// <summary>
    /// Copies the config into native binding types. Each remote becomes a Remote with its host and
    /// port, and the codec lists become StringVectors.
    /// </summary>
    static LineConfig GetLineConfig(ILine.Config config)
    {
        var remotes = new RemotesVector();
        foreach (var r in config.Remotes)
        {
            remotes.Add(new Remote { host = r.Host, port = r.Port });
        }
        return new LineConfig
        {
            extension        = config.Extension,
            name             = config.Name,
            auth_user        = config.AuthUser,
            auth_password    = config.AuthPassword,
            password         = config.Password,
            remotes          = remotes,
            audio_codecs     = new StringVector(config.AudioCodecs),
            ext_audio_codecs = new StringVector(config.ExtAudioCodecs)
        };
    }
}
