/*
 * Turns Windows audio endpoint events into reactive streams: the list of playback devices, the
 * playback device chosen from saved settings, and labelled entries for the system default and
 * communication devices in both directions. Two device watchers feed Added and Removed events into
 * scans that keep immutable device lists. The platform's default-device change events are split by
 * role into four id streams, each seeded with the id read at construction. All event streams are
 * moved onto the single scheduler from schedulerProvider. The constructor builds every pipeline,
 * subscribes to the shared ones, and only then starts the watchers; Dispose ends those
 * subscriptions and then stops the watchers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Devices.Enumeration;
using Windows.Media.Devices;
using Windows.Foundation;
using Windows.Storage;
using Microsoft.Extensions.Logging;
using Windows.UI;
using System.Reactive.Linq;
using _talraNo.Telephony;
using ReactiveUI;
using System.Reactive.Subjects;
using Windows.UI.Core;
using System.Reactive;
using System.Reactive.Disposables;
using System.Text;
using Windows.UI.Composition;
using System.Collections.Immutable;
using _talraNo.Data.Util;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using WinUI = Microsoft.UI;
using System.Collections.Frozen;
using WinMediaDevice = Windows.Media.Devices.MediaDevice;
using MediaDevice = _talraNo.Telephony.MediaDevice;

namespace _talraNo.Platform.Windows;

/// <summary>
/// Owns two DeviceWatcher instances and a set of subscriptions, so it must be disposed to stop
/// enumeration and detach the event handlers.
/// </summary>
public sealed class WindowsIAudioDeviceSourceImpl : IAudioDeviceSource, IDisposable
{
    private readonly ILocalizationService _localizationService;
    private readonly DeviceWatcher _playDeviceWatcher;
    private readonly DeviceWatcher _captureDeviceWatcher;

    /// <summary>
    /// Forwards add and remove to the static platform event, so a handler added through any
    /// instance is registered process-wide and stays attached until it is removed through this
    /// accessor.
    /// </summary>
    public event TypedEventHandler<object, DefaultAudioRenderDeviceChangedEventArgs> DefaultAudioRenderDeviceChanged
    {
        add
        {
            WinMediaDevice.DefaultAudioRenderDeviceChanged += value;
        }
        remove
        {
            WinMediaDevice.DefaultAudioRenderDeviceChanged -= value;
        }
    }

    public event TypedEventHandler<object, DefaultAudioCaptureDeviceChangedEventArgs> DefaultAudioCaptureDeviceChanged
    {
        add
        {
            WinMediaDevice.DefaultAudioCaptureDeviceChanged += value;
        }
        remove
        {
            WinMediaDevice.DefaultAudioCaptureDeviceChanged -= value;
        }
    }

    /// <summary>
    /// Emits the playback list only after the first enumeration has finished. Late subscribers get
    /// the latest list replayed.
    /// </summary>
    public IObservable<ReadOnlyList<DeviceInformation>> AudioDevicesStream { get; }
    /// <summary>
    /// Can emit null when neither the saved device nor the system default is in the current list.
    /// </summary>
    public IObservable<DeviceInformation> SelectedAudioDevice { get; }
    public IObservable<ReadOnlyList<MediaDevice>> DefaultDevicesStream { get; }
    public IObservable<AudioConfig> AudioDevicesConfig { get; }
    /// <summary>
    /// Each of these four streams first emits the id read at construction and then each later
    /// change for one role. Replay(1) gives a late subscriber the current id.
    /// </summary>
    private IObservable<string> PlaybackDefaultIdStream { get; }
    private IObservable<string> PlaybackCommunicationIdStream { get; }
    private IObservable<string> CaptureDefaultIdStream { get; }
    private IObservable<string> CaptureCommunicationIdStream { get; }

    private readonly CompositeDisposable _subscriptions = [];

    public WindowsIAudioDeviceSourceImpl(
        ISettingsService settingsService,
        ISchedulerProvider schedulerProvider,
        ILocalizationService localizationService)
    {
        _localizationService = localizationService;

        _playDeviceWatcher = DeviceInformation.CreateWatcher(DeviceClass.AudioRender);
        // Moving Added and Removed onto the single scheduler serializes them before they reach the
        // Scan below, so list updates never run at the same time.
        IObservable<EventPattern<DeviceInformation>> playbackDevAdded
            = Observable.FromEventPattern<DeviceInformation>(_playDeviceWatcher, "Added")
                        .ObserveOn(schedulerProvider.Single);
        IObservable<EventPattern<DeviceInformationUpdate>> playbackDevRemoved
            = Observable.FromEventPattern<DeviceInformationUpdate>(_playDeviceWatcher, "Removed")
                        .ObserveOn(schedulerProvider.Single);
        // Emits false at once and true when the initial enumeration finishes. Because the
        // Replay(1) sits before ObserveOn, a late subscriber gets the last value, so it still sees
        // true after enumeration has ended.
        IObservable<bool> playbackDevWatchCompleted
            = Observable.FromEventPattern<object>(_playDeviceWatcher, "EnumerationCompleted")
                        .Select(_ => true)
                        .StartWith(false)
                        .Replay(1)
                        .RefCount()
                        .ObserveOn(schedulerProvider.Single);

        _captureDeviceWatcher = DeviceInformation.CreateWatcher(DeviceClass.AudioCapture);
        IObservable<EventPattern<DeviceInformation>> captureDevAdded
            = Observable.FromEventPattern<DeviceInformation>(_captureDeviceWatcher, "Added")
                        .ObserveOn(schedulerProvider.Single);
        IObservable<EventPattern<DeviceInformationUpdate>> captureDevRemoved
            = Observable.FromEventPattern<DeviceInformationUpdate>(_captureDeviceWatcher, "Removed")
                        .ObserveOn(schedulerProvider.Single);
        IObservable<bool> captureDevWatchCompleted
            = Observable.FromEventPattern<object>(_captureDeviceWatcher, "EnumerationCompleted")
                        .Select(_ => true)
                        .StartWith(false)
                        .Replay(1)
                        .RefCount()
                        .ObserveOn(schedulerProvider.Single);

        // The platform raises one event for every role, so the Where keeps only Default-role
        // changes, and PlaybackCommunicationIdStream below keeps the Communications ones.
        PlaybackDefaultIdStream =
            Observable
                .FromEventPattern<DefaultAudioRenderDeviceChangedEventArgs>(this, "DefaultAudioRenderDeviceChanged")
                .Where((defaultDeviceChange) => defaultDeviceChange.EventArgs.Role == AudioDeviceRole.Default)
                .Select((defaultDeviceChange) => defaultDeviceChange.EventArgs.Id)
                .StartWith([ WinMediaDevice.GetDefaultAudioRenderId(AudioDeviceRole.Default) ])
                .Replay(1)
                .RefCount()
                .ObserveOn(schedulerProvider.Single);

        PlaybackCommunicationIdStream =
            Observable
                .FromEventPattern<DefaultAudioRenderDeviceChangedEventArgs>(this, "DefaultAudioRenderDeviceChanged")
                .Where((defaultDeviceChange) => defaultDeviceChange.EventArgs.Role == AudioDeviceRole.Communications)
                .Select((defaultDeviceChange) => defaultDeviceChange.EventArgs.Id)
                .StartWith([ WinMediaDevice.GetDefaultAudioRenderId(AudioDeviceRole.Communications) ])
                .Replay(1)
                .RefCount()
                .ObserveOn(schedulerProvider.Single);

        CaptureDefaultIdStream =
            Observable
                .FromEventPattern<DefaultAudioCaptureDeviceChangedEventArgs>(this, "DefaultAudioCaptureDeviceChanged")
                .Where((defaultDeviceChange) => defaultDeviceChange.EventArgs.Role == AudioDeviceRole.Default)
                .Select((defaultDeviceChange) => defaultDeviceChange.EventArgs.Id)
                .StartWith([ WinMediaDevice.GetDefaultAudioCaptureId(AudioDeviceRole.Default) ])
                .Replay(1)
                .RefCount()
                .ObserveOn(schedulerProvider.Single);

        CaptureCommunicationIdStream =
            Observable
                .FromEventPattern<DefaultAudioCaptureDeviceChangedEventArgs>(this, "DefaultAudioCaptureDeviceChanged")
                .Where((defaultDeviceChange) => defaultDeviceChange.EventArgs.Role == AudioDeviceRole.Communications)
                .Select((defaultDeviceChange) => defaultDeviceChange.EventArgs.Id)
                .StartWith([ WinMediaDevice.GetDefaultAudioCaptureId(AudioDeviceRole.Communications) ])
                .Replay(1)
                .RefCount()
                .ObserveOn(schedulerProvider.Single);

        // Builds the current playback list. Added appends without checking for duplicates, and
        // Removed drops every entry with that Id. For example, Added A, Added B, Removed A leaves
        // [B]. Scan does not emit its seed, so StartWith supplies the empty list that subscribers
        // see before any event.
        var allPlayStream =
            Observable.Merge<object>(playbackDevAdded, playbackDevRemoved)
                        .Scan(ImmutableList<DeviceInformation>.Empty, (devs, data) =>
                        {
                            if (data is EventPattern<DeviceInformation> addedDeviceEvent)
                            {
                                return devs.Add(addedDeviceEvent.EventArgs);
                            }
                            else if (data is EventPattern<DeviceInformationUpdate> removeDeviceEvent)
                            {
                                return devs.RemoveAll(dev => dev.Id == removeDeviceEvent.EventArgs.Id);
                            }
                            return devs;
                        })
                        .StartWith<ImmutableList<DeviceInformation>>([ ImmutableList<DeviceInformation>.Empty ])
                        .Replay(1)
                        .RefCount();

        // Same as the playback list, but for capture endpoints.
        var allCaptureStream =
            Observable.Merge<object>(captureDevAdded, captureDevRemoved)
                        .Scan(ImmutableList<DeviceInformation>.Empty, (devs, data) =>
                        {
                            if (data is EventPattern<DeviceInformation> addedDeviceEvent)
                            {
                                return devs.Add(addedDeviceEvent.EventArgs);
                            }
                            else if (data is EventPattern<DeviceInformationUpdate> removeDeviceEvent)
                            {
                                return devs.RemoveAll(dev => dev.Id == removeDeviceEvent.EventArgs.Id);
                            }
                            return devs;
                        })
                        .StartWith<ImmutableList<DeviceInformation>>([ ImmutableList<DeviceInformation>.Empty ])
                        .Replay(1)
                        .RefCount();

        // The Where drops the initial false, so nothing is published during enumeration. On true,
        // SwitchMap moves to allPlayStream, which replays its latest list and then follows later
        // additions and removals.
        AudioDevicesStream = playbackDevWatchCompleted
                                .Where(completed => completed)
                                .SwitchMap(_ => allPlayStream)
                                .Select(devices => devices.ToReadOnlyList())
                                .Replay(1)
                                .RefCount();

        // Saved setting for the selected playback device. It holds either a device id or the name
        // of a MediaDeviceType member that points to a system default.
        IObservable<string> savedPlaybackDefaultIdStream =
            settingsService.Get(SettingsRegistry.AudioDeviceId)
                            .ObserveOn(schedulerProvider.Single);

        IObservable<string> savedPlaybackConfigIdStream =
            settingsService.Get(SettingsRegistry.PlaybackDeviceGuid)
                            .ObserveOn(schedulerProvider.Single);

        IObservable<string> savedCaptureConfigIdStream =
            settingsService.Get(SettingsRegistry.CaptureDeviceGuid)
                            .ObserveOn(schedulerProvider.Single);

        // CombineLatest emits only after all four sources have produced a value, then again on any
        // change to any of them.
        SelectedAudioDevice = AudioDevicesStream
                                .CombineLatest(PlaybackDefaultIdStream, PlaybackCommunicationIdStream, savedPlaybackDefaultIdStream,
                                (devices, defaultId, defaultCommId, savedId) => 
                                {
                                    // An empty value or "Default" resolves to the system default
                                    // playback id, and "Communication" resolves to the
                                    // communications id. Any other value is treated as a literal
                                    // device id.
                                    if (savedId == "" || savedId == MediaDeviceType.Default.ToString())
                                    {
                                        savedId = defaultId;
                                    }
                                    else if (savedId == MediaDeviceType.Communication.ToString())
                                    {
                                        savedId = defaultCommId;
                                    }

                                    // The resolved id is used only if a device in the list has it.
                                    // Otherwise the result falls back to the device with the
                                    // system default id. For example, if the saved id belongs to
                                    // an unplugged device, the default device is returned, or null
                                    // if that is missing too.
                                    return
                                    (
                                        (!string.IsNullOrEmpty(savedId) && devices.Any(x => x.Id == savedId)) 
                                        ? devices.FirstOrDefault(x => x.Id == savedId)
                                        : devices.FirstOrDefault(x => x.Id == defaultId)
                                    );

                                }
                            )
                            .DistinctUntilChanged()
                            .Replay(1)
                            .RefCount();

        // Not shared with Replay, so each subscriber, including the inner stream of
        // DefaultDevicesStream, builds its own six-way CombineLatest over the same sources.
        AudioDevicesConfig = savedPlaybackConfigIdStream.CombineLatest(PlaybackDefaultIdStream, PlaybackCommunicationIdStream, savedCaptureConfigIdStream, CaptureDefaultIdStream, CaptureCommunicationIdStream,
                                (playId, playDefaultId, playCommId, captureId, captureDefaultId, captureCommId) =>
                                {
                                    var audioConfig = new AudioConfig(playId, playDefaultId, playCommId, captureId, captureDefaultId, captureCommId);
                                    return audioConfig;
                                });

        // Either watcher's completion triggers the inner pipeline. SwitchMap restarts it on each
        // true, so after both watchers complete it has been rebuilt twice. The restart is harmless
        // because the device lists are replayed.
        DefaultDevicesStream = Observable
                                .Merge(playbackDevWatchCompleted, captureDevWatchCompleted)
                                .Where((completed) => completed)
                                .SwitchMap(_ => allPlayStream.CombineLatest(allCaptureStream, AudioDevicesConfig,
                                (allPlaybacks, allCaptures, config) =>
                                {
                                    // Entries are added in a fixed order: default playback,
                                    // communication playback, default capture, communication
                                    // capture. Any id that is absent from the matching list is
                                    // skipped, so the result can hold zero to four entries.
                                    var result = new List<MediaDevice>();

                                    DeviceInformation? device = allPlaybacks.FirstOrDefault(x => x.Id == config.DefaultPlaybackDevGuid);
                                    if (device != null)
                                    {
                                        result.Add(CreateDefaultDevice(MediaDeviceType.Default, MediaDeviceDirection.Playback, device.Id, device.Name));
                                    }

                                    device = allPlaybacks.FirstOrDefault(x => x.Id == config.CommunicationPlaybackDevGuid);
                                    if (device != null)
                                    {
                                        result.Add(CreateDefaultDevice(MediaDeviceType.Communication, MediaDeviceDirection.Playback, device.Id, device.Name));
                                    }

                                    device = allCaptures.FirstOrDefault(x => x.Id == config.DefaultCaptureDevGuid);
                                    if (device != null)
                                    {
                                        result.Add(CreateDefaultDevice(MediaDeviceType.Default, MediaDeviceDirection.Capture, device.Id, device.Name));
                                    }

                                    device = allCaptures.FirstOrDefault(x => x.Id == config.CommunicationCaptureDevGuid);
                                    if (device != null)
                                    {
                                        result.Add(CreateDefaultDevice(MediaDeviceType.Communication, MediaDeviceDirection.Capture, device.Id, device.Name));
                                    }
                                    return result.ToReadOnlyList();
                                }))
                                .Replay(1)
                                .RefCount();

        // These subscriptions keep each RefCount connected for the object's lifetime. The scans
        // therefore keep their state, and the watcher handlers are attached before Start, so early
        // Added events reach the lists.
        allPlayStream.Subscribe()
            .DisposeWith(_subscriptions);

        allCaptureStream.Subscribe()
            .DisposeWith(_subscriptions);

        playbackDevWatchCompleted.Subscribe()
            .DisposeWith(_subscriptions);

        captureDevWatchCompleted.Subscribe()
            .DisposeWith(_subscriptions);

        PlaybackDefaultIdStream.Subscribe()
            .DisposeWith(_subscriptions);

        PlaybackCommunicationIdStream.Subscribe()
            .DisposeWith(_subscriptions);

        CaptureDefaultIdStream.Subscribe()
            .DisposeWith(_subscriptions);

        CaptureCommunicationIdStream.Subscribe()
            .DisposeWith(_subscriptions);

        // The empty handler only keeps a subscription open. Because the stream is not shared, this
        // is a separate chain from the one inside DefaultDevicesStream.
        AudioDevicesConfig.Subscribe(_ => { })
            .DisposeWith(_subscriptions);

        DefaultDevicesStream.Subscribe()
            .DisposeWith(_subscriptions);

        // The watchers start only after every handler is attached, so no device from the initial
        // enumeration is missed.
        _playDeviceWatcher.Start();
        _captureDeviceWatcher.Start();
    }

    /// <summary>
    /// Disposing the subscriptions first detaches the watcher and static-event handlers, so
    /// stopping the watchers sends nothing into the pipelines.
    /// </summary>
    public void Dispose()
    {
        _subscriptions.Dispose();
        _playDeviceWatcher.Stop();
        _captureDeviceWatcher.Stop();
    }

    /// <summary>
    /// Any type other than Default gets the communication label. The guid, direction and type are
    /// passed through unchanged.
    /// </summary>
    public MediaDevice CreateDefaultDevice(MediaDeviceType type, MediaDeviceDirection dir, string guid, string name)
    {
        var newDevice = new MediaDevice(guid,
                                        GenerateDefaultItemName(name, type == MediaDeviceType.Default
                                                                    ? "t_Default"
                                                                    : "t_Communication"),
                                        dir, type);
        return newDevice;
    }

    /// <summary>
    /// Looks up "{resourceKey}/Text" in the localization service. If the lookup returns "Default"
    /// and the device name is "Speakers", the result is "Default - Speakers". With an empty device
    /// name only the label is returned.
    /// </summary>
    private string GenerateDefaultItemName(string defaultDeviceName, string resourceKey)
    {
        string defaultDevice = _localizationService.GetString($"{resourceKey}/Text");
        return defaultDeviceName.IsEmpty() ? defaultDevice : $"{defaultDevice} - {defaultDeviceName}";
    }
}
