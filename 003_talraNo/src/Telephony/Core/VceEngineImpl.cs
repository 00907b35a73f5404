/*
 * Every public operation is queued onto the Vce scheduler, either through OnVce (fire and forget,
 * errors logged) or through Observable.Start. Initialize creates the native engine once. SetupLine
 * replaces the current line with a new LineImpl built on that engine. Uninitialize and Destroy
 * both drop the line and then tear down the engine. ReprovisionStream follows whichever line is
 * current.
 */
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Util;
using Serilog;
using Vce = _BRIVOLIA.Vce.Bindings;

namespace _talraNo.Telephony.Core;

/// <summary>
/// IVceEngine over the native engine. Every engine and line operation runs on the Vce scheduler,
/// in the order it was asked for; the current line (or null) is published on LineStream.
/// </summary>
public class VceEngineImpl : IVceEngine
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILoggerFactory _loggerFactory;
    private readonly IAsserts _asserts;
    private readonly VceLogSink _logSink;
    private readonly ILogger _log;
    /// <summary>
    /// Starts with null so subscribers immediately see that no line exists; Value is read and
    /// changed only on the Vce scheduler.
    /// </summary>
    private readonly BehaviorSubject<LineImpl> _lineSubj = new(null);

    private Vce.Engine _engine;
    /// <summary>
    /// Kept even when no line could be made; Initialize does not create a line from it.
    /// </summary>
    private ILine.Config _lineConfig;

    public VceEngineImpl(ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, IAsserts asserts, VceLogSink logSink)
    {
        _schedulerProvider = schedulerProvider;
        _loggerFactory = loggerFactory;
        _asserts = asserts;
        _logSink = logSink;
        _log = loggerFactory.Get<VceEngineImpl>();
    }

    public IObservable<ILine> LineStream => _lineSubj;

    /// <summary>
    /// Switch drops the previous line's stream whenever a new line or null is published; null
    /// becomes an empty stream.
    /// </summary>
    public IObservable<string> ReprovisionStream =>
        _lineSubj.Select(line => line?.ReprovisionStream ?? Observable.Empty<string>()).Switch();

    public void Initialize(VceEngineConfig engineConfig) => OnVce(() =>
    {
        // A second Initialize is ignored, even if its config differs.
        if (_engine != null)
            return;

        using var config = new Vce.EngineConfig
        {
            sip_port = engineConfig.SipPort,
            busy_tone = engineConfig.BusyTone,
            mic_gain = engineConfig.MicGain,
            echo_cancellation = engineConfig.EchoCancellation,
            echo_cancellation_tail = engineConfig.EchoCancellationTailLength,
            user_agent = engineConfig.UserAgent,
            vad = engineConfig.VoiceActivityDetection,
            trace_vce = engineConfig.TraceVceTnl,
            trace_tnl = engineConfig.TraceVceTnl,
        };
        var engine = new Vce.Engine();
        // On failure the new engine is disposed and _engine stays null; the exception ends up
        // logged by OnVce.
        if (!engine.Initialize(config, _logSink))
        {
            engine.Dispose();
            throw new Exception("Failed to initialize the engine");
        }

        _engine = engine;
        _log.Information("Engine initialized");
    });

    public void Uninitialize() => OnVce(Stop);

    public void Destroy() => OnVce(Stop);

    public void SetupLine(ILine.Config lineConfig) => OnVce(() =>
    {
        // The same config again (CoreImpl's Start and SelectLine both hand it over) keeps the line.
        if (_lineSubj.Value != null && Equals(lineConfig, _lineConfig))
            return;

        // The old line is always dropped first, so SetupLine(null) simply removes the current
        // line.
        DropLine();
        _lineConfig = lineConfig;
        // Without an engine, the config is stored but no line is published.
        if (lineConfig == null || _engine == null)
            return;

        _lineSubj.OnNext(new LineImpl(_engine, _schedulerProvider, lineConfig, _loggerFactory, _asserts));
    });

    /// <summary>
    /// Observable.Start queues this at once, behind any earlier OnVce work; before Initialize it
    /// yields an empty list.
    /// </summary>
    public IObservable<ReadOnlyList<MediaDevice>> GetMediaDevices() => Observable.Start(() =>
    {
        if (_engine == null)
            return ReadOnlyList<MediaDevice>.Empty;

        using var devices = _engine.GetDevices();
        return Enumerable.Range(0, devices.Count)
            .Select(i => devices[i])
            .Select(d => new MediaDevice(d.guid, d.name,
                d.is_capture ? MediaDeviceDirection.Capture : MediaDeviceDirection.Playback, MediaDeviceType.Normal))
            .ToReadOnlyList();
    }, _schedulerProvider.Vce);

    public IObservable<Unit> SelectAudioDevices(VceMediaDevGuid capture, VceMediaDevGuid playback) =>
        Observable.Start(() => _engine?.SetPreferrableDevices(capture.Value ?? "", playback.Value ?? ""), _schedulerProvider.Vce);

    private void Stop()
    {
        DropLine();
        if (_engine == null)
            return;

        _engine.Deinitialize();
        _engine.Dispose();
        _engine = null;
        _log.Information("Engine uninitialized");
    }

    /// <summary>
    /// The line leaves LineStream first, so nothing new reaches it while it shuts down.
    /// </summary>
    private void DropLine()
    {
        var line = _lineSubj.Value;
        if (line == null)
            return;

        _lineSubj.OnNext(null);
        // Shutdown runs before Free, once the line is no longer visible on LineStream.
        line.Shutdown();
        line.Free();
    }

    private void OnVce(Action action)
    {
        // Exceptions are logged and swallowed, so callers of Initialize, SetupLine and the others
        // never learn of a failure.
        _schedulerProvider.Vce.Schedule(() =>
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                _log.Error(e, "Engine action failed");
            }
        });
    }
}
