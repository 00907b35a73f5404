/*
 * Wraps one native engine line and exposes it as an ILine. The constructor turns the config into
 * an engine line config, creates the line with this object as its listener and registers it at
 * once. Engine callbacks update the connected and registered flags, which feed the state stream,
 * and send incoming calls into the call storage on the Vce scheduler. Outgoing, pickup and
 * barge-in calls are created on the Vce scheduler and delivered on the main one. Shutdown
 * deregisters the line and drops its calls, and Free releases the native objects; both assert the
 * Vce thread.
 */
using System.Collections.Immutable;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using Serilog;
using Vce = _BRIVOLIA.Vce.Bindings;

namespace _talraNo.Telephony.Core;

public class LineImpl : Vce.LineListener, ILine
{
    private readonly ILoggerFactory _loggerFactory;
    private readonly IAsserts _asserts;
    private readonly ILogger _log;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly CompositeDisposable _subscriptions = [];
    /// <summary>
    /// Starts as not connected and not registered, so a subscriber gets a state at once even before
    /// any engine callback.
    /// </summary>
    private readonly BehaviorSubject<ILine.State> _stateSubject = new(new ILine.State(false, false));
    private readonly IObservable<ILine.State> _stateStream;
    private readonly Subject<CoreCallImpl> _incomingCallSubj = new();
    private readonly CallStorage _callStorage;

    private readonly Vce.Line _line;
    private readonly string _profileGuid;
    private readonly string _lineId;
    /// <summary>
    /// Keeps the last request for the subscriber that comes once the engine has published this line: the
    /// line registers from its constructor, so a refusal can come before anyone listens.
    /// </summary>
    private readonly ReplaySubject<string> _reprovisioningSubj = new(1);

    private bool _disposed;
    /// <summary>
    /// These two flags are set by the engine callbacks and are always published together as one
    /// State.
    /// </summary>
    private bool _connected;
    private bool _registered;
    private bool _shuttingDown;

    /// <summary>
    /// Gives the logger its per-instance identity, and its InstanceId is passed to every call this
    /// line creates.
    /// </summary>
    private readonly InstanceCounter<LineImpl> _instanceCounter = new();

    public LineImpl(Vce.Engine engine, ISchedulerProvider schedulerProvider, ILine.Config config, ILoggerFactory loggerFactory, IAsserts asserts)
    {
        _loggerFactory = loggerFactory;
        _asserts = asserts;
        _log = loggerFactory.GetForInstance(_instanceCounter);
        _instanceCounter.DisposeWith(_subscriptions);
        _schedulerProvider = schedulerProvider;
        _callStorage = new CallStorage(schedulerProvider, _asserts);

        _profileGuid = config.ProfileGuid;
        var remoteHosts = config.Remotes.JoinToString(remote => remote.Host, ", ");
        _lineId = $"[Line {config.Extension} - {remoteHosts}]";
        _log.Debug("Created {LineId}", _lineId);

        // A null result from the engine becomes an exception. Since this object is passed as the
        // listener, engine callbacks can start arriving before the constructor finishes.
        var newLine = engine.CreateLine(GetLineConfig(config), this) ?? 
                      throw new Exception("Failed to create a Line");
        
        // Just after the Line has been created it registers itself to the PBX
        newLine.SetRegistration(true);
        _line = newLine;

        // Incoming calls are raised on the engine callback thread and moved onto the Vce scheduler
        // before they are stored. Once _subscriptions is disposed, they no longer reach the
        // storage.
        _incomingCallSubj.ObserveOn(_schedulerProvider.Vce)
            .Do(incomingCall =>
            {
                // We cannot dispose the call here since it's logic isn't complete. So we just put it into the storage
                _callStorage.Add(incomingCall);
            })
            .Subscribe()
            .DisposeWith(_subscriptions);

        // Drops a state equal to the one before it. Replay(1) with RefCount shares one upstream
        // subscription and gives the latest state to late subscribers while anyone is subscribed.
        _stateStream = _stateSubject
            .DistinctUntilChanged()
            .ObserveOn(_schedulerProvider.Main)
            .Replay(1) 
            .RefCount();
    }

    public IObservable<ILine.State> GetLineStateStream() => _stateStream;

    public IObservable<ICoreCall> MakeCall(CallInitData initData) =>
        CreateLineCallStream(callListener => _line.MakeCall(initData.Number, callListener), initData);

    public IObservable<ICoreCall> PickupCall(PickupInitData initData) =>
        CreateLineCallStream(callListener =>
            _line.PickupCall(initData.SipPickupInfo, initData.CallInitData.Number, initData.CallInitData.Name, callListener), initData.CallInitData);

    public IObservable<ICoreCall> BargeinCall(BargeInInitData initData) =>
        CreateLineCallStream(callListener => _line.BargeIn(initData.SipDailogInfo, ToBarginType(initData.Mode), callListener), CallInitData.Default);

    /// <summary>
    /// The disposed and shutdown check runs when the stream is subscribed, not when it is built,
    /// and each subscription creates a new call.
    /// </summary>
    private IObservable<ICoreCall> CreateLineCallStream(Func<Vce.CallListener, Vce.Call> callFactory, CallInitData callInitData)
    {
        return RxExtensions
            .SingleFromAction(() =>
            {
                // The prohibition to create a new call could change overtime
                ObjectDisposedException.ThrowIf(_disposed || _shuttingDown, nameof(LineImpl));

                var call = new CoreCallImpl(_profileGuid, _instanceCounter.InstanceId, _line, callListener => 
                        callFactory(callListener) ?? throw new ArgumentException("Failed to create a call"), 
                    callInitData, _schedulerProvider, _loggerFactory);
                
                // We cannot dispose the call here since it's logic isn't complete. So we just put it into the storage
                _callStorage.Add(call);
                return call;
            })
            .SubscribeOn(_schedulerProvider.Vce)
            .ObserveOn(_schedulerProvider.Main);
    }

    /// <summary>
    /// A BargeInMode with no mapping throws an ArgumentException.
    /// </summary>
    private static Vce.BargeInType ToBarginType(BargeInMode bargeInMode) => bargeInMode switch
    {
        BargeInMode.BargeIn => Vce.BargeInType.BARGE_IN,
        BargeInMode.Listen => Vce.BargeInType.LISTEN,
        BargeInMode.Whisper => Vce.BargeInType.WHISPER,
        _ => throw new ArgumentException("Unknown barge in type", nameof(bargeInMode)),
    };

    private void OnStateChanged()
    {
        _stateSubject.OnNext(new ILine.State(_connected, _registered));
    }

    public override void OnIncomingCall(Vce.Call call)
    {
        _log.Information("OnIncomingCall");
        
        // An incoming call already exists on the engine side, so the native call is passed in
        // directly instead of a factory.
        var coreCall = new CoreCallImpl(_profileGuid, _instanceCounter.InstanceId, _line, call, _schedulerProvider, _loggerFactory);
        _incomingCallSubj.OnNext(coreCall);
    }

    public override void OnConnectionState(bool connected)
    {
        _log.Information("Connected={Connected}", connected);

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
        // Both credential failures and server requests publish only the profile guid. The URL is
        // not used.
        _reprovisioningSubj.OnNext(_profileGuid);
    }

    public override void OnReprovisioningRequest(string url)
    {
        _log.Information("Reprovisioning request received from the server!");
        _reprovisioningSubj.OnNext(_profileGuid);
    }

    public void Shutdown()
    {
        // Repeated calls do nothing, and so do calls after Free.
        if (_shuttingDown || _disposed)
            return;

        _asserts.AssertVceThread();
        _log.Debug("Shutting down");

        // After the calls are dropped, the flag makes CreateLineCallStream refuse new calls.
        _callStorage.DropAll();
        _shuttingDown = true;

        _line.SetRegistration(false);

        // Ends the incoming-call pipeline. Free disposes it again, which a CompositeDisposable
        // ignores.
        _subscriptions.Dispose();
    }

    public void Free()
    {
        if (_disposed)
            return;

        _asserts.AssertVceThread();

        // Done first so that no engine callback reaches this object while it is being torn down.
        _line.DetachListener(); // Drop all listeners and callbacks

        _log.Debug("Disposed");
        _disposed = true;
        _callStorage.Dispose();

        _subscriptions.Dispose(); // must be disposed before _line since it references IDisposables from the _line

        _line.Dispose();
        
        // Releases the listener side of the native binding after the line itself.
        base.Dispose();
    }

    /// <summary>
    /// Moved onto the main scheduler like the state stream.
    /// </summary>
    public IObservable<ImmutableList<ICoreCall>> GetCallsStream() => _callStorage.GetCallsStream()
        .ObserveOn(_schedulerProvider.Main);

    /// <summary>
    /// Unlike the other streams, this one is not moved to the main scheduler, so values arrive on
    /// the thread that runs the engine callback (the one kept for a late subscriber, on the subscriber's).
    /// </summary>
    public IObservable<string> ReprovisionStream => _reprovisioningSubj;

    public override string ToString() => _lineId;

    /// <summary>
    /// Copies each remote into a native vector, and copies both codec lists in the given order.
    /// </summary>
    private static Vce.LineConfig GetLineConfig(ILine.Config config)
    {
        var remotes = new Vce.RemotesVector();
        foreach (var remote in config.Remotes)
        {
            remotes.Add(new Vce.Remote
            {
                host = remote.Host,
                port = remote.Port,
            });
        }

        var vceConfig = new Vce.LineConfig
        {
            @extension = config.Extension,
            name = config.Name,
            auth_user = config.AuthUser,
            auth_password = config.AuthPassword,
            password = config.Password,
            remotes = remotes,
            audio_codecs = CreateCodecs(config.AudioCodecs),
            ext_audio_codecs = CreateCodecs(config.ExtAudioCodecs),
        };

        return vceConfig;

        // Builds a new native vector for each list, so the audio and ext audio codecs never share
        // one.
        Vce.StringVector CreateCodecs(IEnumerable<string> codecs)
        {
            var audioCodecs = new Vce.StringVector();
            foreach (var codec in codecs)
                audioCodecs.Add(codec);

            return audioCodecs;
        }
    }
}
