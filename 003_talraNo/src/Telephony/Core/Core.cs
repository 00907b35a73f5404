/*
 * Turns engine and line configuration changes into a single stream of Start, Stop and SelectLine
 * actions that run against the engine only while the license is accepted. Each new engine config
 * produces a Stop followed by a Start. Start initializes the engine and sets up the line from the
 * latest line config, while SelectLine only reconfigures an engine that is already running. The
 * _inited flag is shared by these actions. Call lists and connection state come from whichever
 * line the engine currently exposes.
 */
using System;
using System.Collections.Immutable;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data;
using _talraNo.Data.License;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using DynamicData;

namespace _talraNo.Telephony.Core;

public record CallInitData(string Number, string Name, ICallAttachedData? AttachedData = null);

// --- IMPLEMENTATION --- //

public class CoreImpl : ICore
{
    private interface IAction
    {
        public record Start(VceEngineConfig EngineConfig) : IAction;

        public record Stop() : IAction;

        public record SelectLine(ILine.Config LineConfig) : IAction;
    };

    // NOTE: should not be ReplaySubject to avoid calling HandleActions multiple times, if multiple subscribes on this._actionSubj.AsObservable() will be added
    private readonly Subject<IAction> _actionSubj = new();

    private readonly IVceEngine _engine;
    /// <summary>
    /// Starts as null, and WhereNotNull drops that value, so no Start happens until SetEngineConfig
    /// is called.
    /// </summary>
    private readonly BehaviorSubject<VceEngineConfig?> _engineConfigSubj = new(null);
    /// <summary>
    /// Starts as null and lineChange does not filter it, so a SelectLine carrying null is emitted
    /// on subscription; HandleActions ignores it unless the engine is initialized.
    /// </summary>
    private readonly BehaviorSubject<ILine.Config?> _lineConfigSubj = new(null);

    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IAsserts _asserts;

    public IObservable<ImmutableList<MediaDevice>> MediaDevicesStream => _engine.MediaDevicesStream;

    private readonly IDisposable _actionSubscription;
    private readonly IObservable<ImmutableList<ICoreCall>> _callsStream;

    /// <summary>
    /// Set by Start and cleared by Stop, so repeated Starts or Stops do not reach the engine twice.
    /// </summary>
    private bool _inited;

    public CoreImpl(IVceEngine engine, ISchedulerProvider schedulerProvider, ILicenseService licenseService, IAsserts asserts)
    {
        _engine = engine;
        _schedulerProvider = schedulerProvider;
        _asserts = asserts;

        // A null line maps to an empty list. Replay(1) with RefCount shares one upstream
        // subscription and hands the latest list to late subscribers.
        _callsStream = _engine
            .LineStream
            .SwitchMap(line => line?.GetCallsStream() ?? Observable.Return(ImmutableList<ICoreCall>.Empty))
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount()
            .ObserveOn(_schedulerProvider.Main);

        var lineChange = _lineConfigSubj
            .DistinctUntilChanged()
            .Select(lineCfg => new IAction.SelectLine(lineCfg!));

        var engineChange = _engineConfigSubj
            .WhereNotNull()
            .DistinctUntilChanged()
            .SwitchMap(engineCfg => Observable
                .Return<IAction>(new IAction.Stop())
                .Concat(Observable.Return<IAction>(new IAction.Start(engineCfg))));

        // When the license is revoked, SwitchMap drops the action pipeline without stopping the
        // engine. When it is accepted again, the BehaviorSubjects replay their latest configs,
        // which produces a fresh Stop and Start with the current engine config.
        _actionSubscription = licenseService.LicenseAcceptedStream.SwitchMap(licenseAccepted => licenseAccepted
            ? _actionSubj.Merge(engineChange).Merge(lineChange).Do(HandleActions)
            : Observable.Never<IAction>()
        ).Subscribe();

        // Keeps RefCount connected so the replay buffer stays filled even before any outside
        // subscriber.
        _callsStream.Subscribe();
    }

    public void SetEngineConfig(VceEngineConfig engineConfig)
    {
        _engineConfigSubj.OnNext(engineConfig);
    }

    public void SetLineConfig(ILine.Config lineConfig)
    {
        _lineConfigSubj.OnNext(lineConfig);
    }

    public IObservable<ImmutableList<ICoreCall>> GetCallsStream()
    {
        return _callsStream;
    }

    /// <summary>
    /// With no line, reports not connected and not registered.
    /// </summary>
    public IObservable<CoreState> GetStateStream()
    {
        return _engine
            .LineStream
            .SwitchMap(line => line != null
                ? line.GetLineStateStream().Select(state => new CoreState(state.Connected, state.Registered))
                : Observable.Return(new CoreState(false, false)))
            .DistinctUntilChanged();
    }

    /// <summary>
    /// Reads the current line and its state once, then fails if there is no line or it is not
    /// connected. Nothing runs until the result is subscribed.
    /// </summary>
    public IObservable<ICoreCall> MakeCall(CallInitData initData)
    {
        return _engine.LineStream
            .Take(1)
            .SelectMany(line =>
            {
                if (line is null)
                {
                    throw new Exception("Line is not initialized");
                }
                return line.GetLineStateStream().Take(1).SelectMany(state =>
                {
                    if (!state.Connected)
                    {
                        throw new Exception("Line is not connected");
                    }
                    return line.MakeCall(initData);
                });
            }).ObserveOn(_schedulerProvider.Main);
    }

    public void Destroy()
    {
        // Stops action handling first so no further config action reaches the engine once it is
        // destroyed.
        _actionSubscription.Dispose();
        _engine.Destroy();
    }

    public void SetDeviceConfig(AudioConfig deviceConfig)
    {
        this._engine.SetDevicesConfig(deviceConfig);
    }

    public void ForceUpdateDevicesList()
    {
        this._engine.UpdateDeviceList();
    }

    public IObservable<string> ReprovisionStream => _engine.ReprovisionStream;

    private void HandleActions(IAction action)
    {
        switch (action)
        {
            // engineChange always sends Stop before Start, so a Start while initialized only comes
            // from _actionSubj.
            case IAction.Start:
                if (_inited)
                {
                    break;
                }
                _inited = true;
                this._engine.Initialize(((IAction.Start)action).EngineConfig);
                // If no line config has been set yet, null is passed to SetupLine.
                _lineConfigSubj.TryGetValue(out var lineConfig);
                this._engine.SetupLine(lineConfig!);
                break;

            case IAction.Stop:
                if (!_inited)
                {
                    break;
                }
                _inited = false;
                this._engine.Uninitialize();
                break;

            // A SelectLine that arrives before Start is dropped, but Start later picks up the
            // latest line config itself.
            case IAction.SelectLine:
                if (!_inited)
                {
                    break;
                }
                this._engine.SetupLine(((IAction.SelectLine)action).LineConfig);
                break;
        }
    }
}
