/*
 * Wraps a voice engine so that engine start and stop and line setup follow configuration changes,
 * but only while the license is accepted. The setters push configs into behavior subjects, and the
 * constructor turns their changes into actions that HandleActions applies to the engine. The call
 * list and state streams follow the engine's current line, switching whenever the line changes.
 * Call operations first check that a line exists and is connected, then delegate to it.
 */
using System;
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI;
using _talraNo.Data.License;
using _talraNo.Data.Util;

namespace _talraNo.Telephony.Core;

public class CoreImpl : ICore
{
    private readonly IVceEngine _engine;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IAsserts _asserts;
    private readonly IDisposable _actionSubscription;
    private readonly IObservable<ImmutableList<ICoreCall>> _callsStream;

    private readonly Subject<IAction> _actionSubj = new();
    /// <summary>
    /// Starts as null, and WhereNotNull below drops that value, so the engine is not started until
    /// a config has been set.
    /// </summary>
    private readonly BehaviorSubject<VceEngineConfig?> _engineConfigSubj = new(null);
    /// <summary>
    /// Holds the latest line config so a later Start can read it with TryGetValue even if it was
    /// set before the engine ran.
    /// </summary>
    private readonly BehaviorSubject<ILine.Config?> _lineConfigSubj = new(null);

    /// <summary>
    /// True between a handled Start and Stop; it prevents double Initialize or Uninitialize and
    /// keeps SetupLine from running on an uninitialized engine.
    /// </summary>
    private bool _inited;

    public CoreImpl(IVceEngine engine, ISchedulerProvider schedulerProvider, ILicenseService licenseService,
        IAsserts asserts)
    {
        _engine = engine;
        _schedulerProvider = schedulerProvider;
        _asserts = asserts;
        
        // SwitchMap drops the old line's calls when the line changes, and a null line yields an
        // empty list; Replay(1) with RefCount shares one upstream subscription and hands late
        // subscribers the latest list.
        _callsStream = _engine.LineStream
            .SwitchMap(line => line?.GetCallsStream() ?? Observable.Return(ImmutableList<ICoreCall>.Empty))
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount()
            .ObserveOn(_schedulerProvider.Main);

        // The subject's initial null emits SelectLine(null) on subscription, which HandleActions
        // ignores while not inited.
        var lineChange = _lineConfigSubj
            .DistinctUntilChanged()
            .Select(lineCfg => new IAction.SelectLine(lineCfg));

        // Each new distinct engine config becomes Stop then Start, so a running engine is
        // uninitialized before it is initialized again with config B, for example.
        var engineChange = _engineConfigSubj.WhereNotNull()
            .DistinctUntilChanged()
            .SwitchMap(engineCfg => Observable.Concat(Observable.Return<IAction>(new IAction.Stop()),
                Observable.Return<IAction>(new IAction.Start(engineCfg!))));

        // When acceptance turns false, SwitchMap unsubscribes from the merged actions, so later
        // config changes are not handled. When it turns true again, the behavior subjects replay
        // their latest values, and a set engine config yields Stop (ignored if not inited) and
        // then Start.
        var switchOnLic = licenseService.LicenseAcceptedStream
            .SwitchMap(licenseAccepted => licenseAccepted
                ? _actionSubj.Merge(engineChange).Merge(lineChange).Do(HandleActions)
                : Observable.Never<IAction>()
            );

        // Kept so Destroy can end action handling.
        _actionSubscription = switchOnLic.Subscribe();
        // Keeps the RefCount connected so the latest call list is cached even when nothing else is
        // subscribed.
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

    public IObservable<CoreState> GetStateStream()
    {
        return _engine.LineStream.SwitchMap(line =>
            {
                // With no line, the state reports neither connected nor registered.
                return line == null
                    ? Observable.Return(new CoreState(false, false))
                    : line.GetLineStateStream()
                        .Select(state =>
                        {
                            return new CoreState(state.Connected, state.Registered);
                        });
            })
            .DistinctUntilChanged();
    }

    public IObservable<ICoreCall> MakeCall(CallInitData initData)
    {
        return ExecuteOnConnectedLine(line => line!.MakeCall(initData));
    }

    public IObservable<ICoreCall> PickupCall(PickupInitData initData)
    {
        return ExecuteOnConnectedLine(line => line!.PickupCall(initData));
    }

    public IObservable<ICoreCall> BargeIn(BargeInInitData initData)
    {
        return ExecuteOnConnectedLine(line => line!.BargeinCall(initData));
    }

    /// <summary>
    /// Reads the current line and its current state once each; throwing inside SelectMany turns "no
    /// line" or "not connected" into OnError on the returned observable.
    /// </summary>
    private IObservable<ICoreCall> ExecuteOnConnectedLine(Func<ILine?, IObservable<ICoreCall>> callAction)
    {
        return _engine.LineStream
            .Take(1)
            .SelectMany(line =>
            {
                if (line == null)
                {
                    throw new Exception("Line is not initialized");
                }

                return line.GetLineStateStream()
                    .Take(1)
                    .SelectMany(state =>
                    {
                        if (!state.Connected)
                        {
                            throw new Exception("Line is not connected");
                        }

                        return callAction.Invoke(line);
                    });
            })
            .ObserveOn(_schedulerProvider.Main);
    }

    public void Destroy()
    {
        // Stops handling config actions before the engine is destroyed.
        _actionSubscription.Dispose();
        _engine.Destroy();
    }

    public IObservable<ReadOnlyList<MediaDevice>> GetMediaDevices()
    {
        return _engine.GetMediaDevices();
    }

    public IObservable<Unit> SelectAudioDevices(VceMediaDevGuid capture, VceMediaDevGuid playback)
    {
        return _engine.SelectAudioDevices(capture, playback);
    }

    public IObservable<string> ReprovisionStream
    {
        get { return _engine.ReprovisionStream; }
    }

    /// <summary>
    /// Runs inside Do, so an exception thrown here by the engine reaches the action pipeline as an
    /// error.
    /// </summary>
    private void HandleActions(IAction action)
    {
        switch (action)
        {
            case IAction.Start x:
            {
                if (_inited)
                {
                    return;
                }

                _inited = true;

                _engine.Initialize(x.EngineConfig);
                // If no line config was set, lCfg is null and is passed on as is.
                _lineConfigSubj.TryGetValue(out var lCfg);
                _engine.SetupLine(lCfg);

                break;
            }
            case IAction.Stop:
            {
                if (!_inited)
                {
                    return;
                }

                _inited = false;

                _engine.Uninitialize();

                break;
            }
            case IAction.SelectLine x:
            {
                // Line changes made before Start are not lost, because Start reads the subject's
                // latest value.
                if (_inited)
                {
                    _engine.SetupLine(x.LineConfig);
                }

                break;
            }
        }
    }

    private interface IAction
    {
        public sealed record Start(VceEngineConfig EngineConfig) : IAction;

        public sealed record Stop : IAction;

        public sealed record SelectLine(ILine.Config? LineConfig) : IAction;
    }
}
