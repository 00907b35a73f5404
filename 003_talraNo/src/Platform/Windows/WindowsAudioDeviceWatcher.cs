using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Util;
using Serilog;
using Windows.Devices.Enumeration;
using Windows.Foundation;
using Windows.Media.Devices;

namespace _talraNo.Platform.Windows;

/// <summary>
/// The IDs of the device set as the system default and as the communications default for one
/// direction, either render or capture.
/// </summary>
internal sealed record DefaultDevices(
    MediaDeviceId Default,
    MediaDeviceId Communication
);

internal sealed class WindowsAudioDeviceWatcher : IDisposable
{
    private readonly ILogger _logger;
    private readonly CompositeDisposable _subscriptions = new();

    private readonly DeviceWatcher _renderDeviceWatcher;
    private readonly DeviceWatcher _captureDeviceWatcher;

    public WindowsAudioDeviceWatcher(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.Get<WindowsAudioDeviceWatcher>();

        _renderDeviceWatcher = DeviceInformation.CreateWatcher(DeviceClass.AudioRender);
        _captureDeviceWatcher = DeviceInformation.CreateWatcher(DeviceClass.AudioCapture);

        // The completion stream is connected before the device streams and the watchers start, so
        // it already holds its starting false values when enumeration begins.
        var enumCompleteStream = AllEnumerationCompletedStream();
        _subscriptions.Add(
            enumCompleteStream.Connect()
        );

        var renderDevicesStream = GetDevicesStream(_renderDeviceWatcher, "Render");
        _subscriptions.Add(
            renderDevicesStream.Connect()
        );

        var captureDevicesStream = GetDevicesStream(_captureDeviceWatcher, "Capture");
        _subscriptions.Add(
            captureDevicesStream.Connect()
        );

        var defaultRenderDevsStream = CreateDefaultRenderDevicesStream();
        _subscriptions.Add(
            defaultRenderDevsStream.Connect()
        );

        var defaultCaptureDevsStream = CreateDefaultCaptureDevicesStream();
        _subscriptions.Add(
            defaultCaptureDevsStream.Connect()
        );

        // Both watchers start only after every stream above is connected, so no Added or
        // EnumerationCompleted event fired during the initial scan can be missed.
        _renderDeviceWatcher.Start();
        _captureDeviceWatcher.Start();

        // SelectMany defers each public stream until enumeration has finished. The device lists
        // are replayed at that point, so subscribers get the full list from the first scan instead
        // of one growing by one device per Added event.
        RenderDevicesStream = enumCompleteStream
            .SelectMany(_ => renderDevicesStream)
            .Replay(1)
            .RefCount();
        CaptureDevicesStream = enumCompleteStream
            .SelectMany(_ => captureDevicesStream)
            .Replay(1)
            .RefCount();
        DefaultRenderDevicesStream = enumCompleteStream
            .SelectMany(_ => defaultRenderDevsStream)
            .Replay(1)
            .RefCount();
        DefaultCaptureDevicesStream = enumCompleteStream
            .SelectMany(_ => defaultCaptureDevsStream)
            .Replay(1)
            .RefCount();
    }

    public IObservable<ImmutableList<DeviceInformation>> RenderDevicesStream { get; }
    public IObservable<ImmutableList<DeviceInformation>> CaptureDevicesStream { get; }
    public IObservable<DefaultDevices> DefaultCaptureDevicesStream { get; }
    public IObservable<DefaultDevices> DefaultRenderDevicesStream { get; }

    private IConnectableObservable<Unit> AllEnumerationCompletedStream()
    {
        var captureDevEnumStream = CreateEnumerationCompletedStream(_captureDeviceWatcher);
        var renderDevEnumStream = CreateEnumerationCompletedStream(_renderDeviceWatcher);

        // CombineLatest emits true only once both watchers have completed their scans. The Where
        // filter and Replay(1) then let every later subscriber see exactly one completion signal.
        return captureDevEnumStream
            .CombineLatest(renderDevEnumStream, (capture, render) => capture && render)
            .Where(enumerationCompleted => enumerationCompleted)
            .SelectUnit()
            .OnErrorComplete(e => _logger.Fatal(e, "Enumeration stream failed"))
            .Do(_ => _logger.Verbose("Enumeration completed"))
            .Replay(1);
    }

    private static IObservable<bool> CreateEnumerationCompletedStream(DeviceWatcher watcher)
    {
        return Observable
            .FromEvent<TypedEventHandler<DeviceWatcher, object>, object>(
                getArgs => (_, args) => getArgs(args),
                handler => watcher.EnumerationCompleted += handler,
                handler => watcher.EnumerationCompleted -= handler
            )
            .Select(_ => true)
            .StartWith(false);
    }


    private IConnectableObservable<ImmutableList<DeviceInformation>> GetDevicesStream(DeviceWatcher watcher,
        string description)
    {
        var devInfoStream = Observable.FromEvent<TypedEventHandler<DeviceWatcher, DeviceInformation>, DeviceInformation>(
            onNext =>
            {
                void Handler(DeviceWatcher _, DeviceInformation args) => onNext(args);
                return Handler;
            },
            handler => watcher.Added += handler,
            handler => watcher.Added -= handler);
        var devInfoUpdateStream = Observable.FromEvent<TypedEventHandler<DeviceWatcher, DeviceInformationUpdate>, DeviceInformationUpdate>(
            onNext =>
            {
                void Handler(DeviceWatcher _, DeviceInformationUpdate args) => onNext(args);
                return Handler;
            },
            handler => watcher.Removed += handler,
            handler => watcher.Removed -= handler);

        return Observable
            .Merge<object>(devInfoStream, devInfoUpdateStream)
            .Scan(ImmutableList<DeviceInformation>.Empty, (devs, data) =>
            {
                if (data is DeviceInformation devInfo) // Add
                    return devs.Add(devInfo);
                if (data is DeviceInformationUpdate removeDeviceEvent) // Remove
                    return devs.RemoveAll(dev => Equals(dev.Id, removeDeviceEvent.Id));
                // Only Added and Removed feed this merge, so the branch can only be hit if another
                // event source is merged in. OnErrorReturnItem then replaces the list with an
                // empty one and ends the stream.
                throw new ArgumentException("Unknown devices list update");
            })
            .StartWith(ImmutableList<DeviceInformation>.Empty)
            .OnErrorReturnItem(ImmutableList<DeviceInformation>.Empty,
                e => _logger.Fatal(e, "{DevType} devices stream failed", description))
            .Do(devices =>
            {
                // Building the joined name string costs work on every change, so it is skipped
                // unless Verbose logging is on.
                if (_logger.IsEnabled(Serilog.Events.LogEventLevel.Verbose))
                {
                    var audioDevices = devices
                        .JoinToString(d => d.IsDefault ? $"{d.Name} (Default)" : d.Name, ", ");
                    _logger.Verbose("{DevType} devices: {AudioDevices}", description, audioDevices);
                }
            })
            .Replay(1);
    }


    private IConnectableObservable<DefaultDevices>
        CreateDefaultCaptureDevicesStream()
    {
        // Replay(1).RefCount() shares one event subscription between the Default and
        // Communications filters below, so the system event is hooked once rather than twice.
        var defCaptureChangeStream = CreateCaptureDevChangeStream()
            .Replay(1)
            .RefCount();

        // The current default ID is read synchronously as the seed, because the change event only
        // fires on later changes. DistinctUntilChanged drops a repeat of the same ID, such as an
        // event that re-announces the seed.
        var defaultDev = defCaptureChangeStream
            .Where(args => args.Role == AudioDeviceRole.Default)
            .Select(args => new MediaDeviceId(args.Id))
            .StartWith(new MediaDeviceId(MediaDevice.GetDefaultAudioCaptureId(AudioDeviceRole.Default)))
            .DistinctUntilChanged();
        var communicationDev = defCaptureChangeStream
            .Where(args => args.Role == AudioDeviceRole.Communications)
            .Select(args => new MediaDeviceId(args.Id))
            .StartWith(
                new MediaDeviceId(MediaDevice.GetDefaultAudioCaptureId(AudioDeviceRole.Communications)))
            .DistinctUntilChanged();

        // While no default device exists, the ID is empty and null is emitted in place of a
        // DefaultDevices value. Subscribers must expect null. An empty Communication ID is passed
        // through unchanged.
        return defaultDev.CombineLatest(communicationDev, (def, comm) => !def.Value.IsEmpty()
                ? new DefaultDevices(Default: def, Communication: comm)
                : null)
            .Do(defDevs => _logger.Verbose("Default capture device: {DefaultDevices}", defDevs))
            .Replay(1);
    }

    private IConnectableObservable<DefaultDevices>
        CreateDefaultRenderDevicesStream()
    {
        // This mirrors the capture version but uses the render default-device events and IDs.
        var defCaptureChangeStream = CreateRenderDevChangeStream()
            .Replay(1)
            .RefCount();

        var defaultDev = defCaptureChangeStream
            .Where(args => args.Role == AudioDeviceRole.Default)
            .Select(args => new MediaDeviceId(args.Id))
            .StartWith(new MediaDeviceId(MediaDevice.GetDefaultAudioRenderId(AudioDeviceRole.Default)))
            .DistinctUntilChanged();
        var communicationDev = defCaptureChangeStream
            .Where(args => args.Role == AudioDeviceRole.Communications)
            .Select(args => new MediaDeviceId(args.Id))
            .StartWith(
                new MediaDeviceId(MediaDevice.GetDefaultAudioRenderId(AudioDeviceRole.Communications)))
            .DistinctUntilChanged();

        return defaultDev.CombineLatest(communicationDev, (def, comm) => !def.Value.IsEmpty()
                ? new DefaultDevices(Default: def, Communication: comm)
                : null)
            .Do(defDevs => _logger.Verbose("Default render device: {DefaultDevices}", defDevs))
            .Replay(1);
    }

    private static IObservable<DefaultAudioCaptureDeviceChangedEventArgs> CreateCaptureDevChangeStream()
    {
        return Observable
            .FromEvent<TypedEventHandler<object, DefaultAudioCaptureDeviceChangedEventArgs>,
                DefaultAudioCaptureDeviceChangedEventArgs>(
                onNext =>
                {
                    void Handler(object _, DefaultAudioCaptureDeviceChangedEventArgs args) => onNext(args);
                    return Handler;
                },
                handler => MediaDevice.DefaultAudioCaptureDeviceChanged += handler,
                handler => MediaDevice.DefaultAudioCaptureDeviceChanged -= handler
            );
    }

    private static IObservable<DefaultAudioRenderDeviceChangedEventArgs> CreateRenderDevChangeStream()
    {
        return Observable
            .FromEvent<TypedEventHandler<object, DefaultAudioRenderDeviceChangedEventArgs>,
                DefaultAudioRenderDeviceChangedEventArgs>(
                onNext =>
                {
                    void Handler(object _, DefaultAudioRenderDeviceChangedEventArgs args) => onNext(args);
                    return Handler;
                },
                handler => MediaDevice.DefaultAudioRenderDeviceChanged += handler,
                handler => MediaDevice.DefaultAudioRenderDeviceChanged -= handler
            );
    }

    public void Dispose()
    {
        // Subscriptions are disposed first so that the events raised while the watchers stop reach
        // no pipeline.
        _subscriptions.Dispose();

        _renderDeviceWatcher.Stop();
        _captureDeviceWatcher.Stop();
    }
}
