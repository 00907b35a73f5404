/*
 * Turns the watcher's live render and capture device lists and default-device ids, together with
 * the saved ringer, playback and capture choices, into shared observable streams, and writes new
 * choices back through the settings service. The constructor builds every stream from the same
 * inputs: saved values are read with legacy migration through MigrateSetting, moved onto the
 * single scheduler and replayed, then combined with the watcher streams. Each stream ends in
 * RefCount, so nothing upstream is subscribed until a consumer subscribes, and those upstream
 * subscriptions end when the last consumer leaves. MediaDevice ids exposed here pass through
 * StripGuid, and saved GUIDs are compared against stripped ids.
 */
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using Serilog;
using Windows.Devices.Enumeration;
using ILoggerFactory = _talraNo.Data.Util.ILoggerFactory;

namespace _talraNo.Platform.Windows;

[SuppressMessage("ReSharper", "ConvertClosureToMethodGroup")]
internal sealed class WindowsIAudioDeviceSourceImpl : IAudioDeviceSource, IDisposable
{
    /// <summary>
    /// Enum member names cached as strings, so MigrateSetting can compare legacy setting text with
    /// "Default" and "Communication".
    /// </summary>
    private static readonly string DEV_DEFAULT       = MediaDeviceType.Default.ToString();
    private static readonly string DEV_COMMUNICATION = MediaDeviceType.Communication.ToString();

    private readonly CompositeDisposable                    _subscriptions = new();

    private readonly ILogger                                _logger;
    private readonly ISettingsService                       _settingsService;
    private readonly ISchedulerProvider                     _schedulerProvider;
    private readonly ILocalizationService                   _localizationService;
    private readonly WindowsAudioDeviceWatcher              _watcher;

    public WindowsIAudioDeviceSourceImpl(
        ISettingsService                 settingsService,
        ISchedulerProvider               schedulerProvider,
        ILocalizationService             localizationService,
        ILoggerFactory                   loggerFactory,
        WindowsAudioDeviceWatcher        watcher)
    {
        // The logger is used only by the Do step that traces default-device lists.
        _logger = loggerFactory.Get<WindowsIAudioDeviceSourceImpl>();
        _settingsService = settingsService;
        _schedulerProvider = schedulerProvider;
        _localizationService = localizationService;
        _watcher = watcher;

        // In VCE everything is done via GUIDs and (default) and (communication) are some special GUID, for example:
        // Ringer: %3C%3CNormal%3E%3E%7B0.0.0.00000000%7D.%7B49012a5b-c589-4011-b942-0af2aaae49d6%7D
        // Playback: %3C%3CNormal%3E%3E%7B0.0.0.00000000%7D.%7B01bfebad-3aff-40d0-8322-719e3987c499%7D
        // Capture: %3C%3CNormal%3E%3E%7B0.0.1.00000000%7D.%7Baef8e078-5edd-4cc2-9173-c524e2d08d71%7D
        // (default) and (communication) are mapped to some GUIDs
        // whereas normal audio devices always use the same GUIDs in the settings file.

        // However, GUID in windows < 10 is the ENDPOINT_ID_STRING of the audio endpoint,
        // which nobody knows how to get (5th part of the device ID).
        // The device ID itself changes with every reconnect while the GUID part of the deviceID (1st part of the device ID) is stable and is used to persists.
        // There are two options to read the guid value inside windows (<10) 1. COM interface which is almost impossible to use with .NET
        // 2. use TPropertyStore and get value of {B3F8FA53-0004-438E-9003-51A46E139BFC} {0x5CD} (which is PKEY_Device_GUID defined in FunctionDiscoveryKeys_devpkey.h)
        // however TPropertyStore fails to get default and communication devices each time.

        // MigrateAndGet messes threads, so we need to use ObserveOn to get back to the UI thread
        IObservable<MediaDeviceDescriptor> savedRingerIdStream = settingsService.MigrateAndGet(
                                                                                        SettingsRegistry.RingerDevice,
                                                                                        SettingsRegistry.RingerDeviceId,
                                                                                        MigrateSetting
                                                                                ).ObserveOn(schedulerProvider.Single)
                                                                                .Replay(1).RefCount();

        // Same shape as the ringer stream: Replay(1).RefCount lets every consumer share one
        // settings subscription and get the latest descriptor at once.
        IObservable<MediaDeviceDescriptor> savedPlaybackDeviceId = settingsService.MigrateAndGet(
                                                                                          SettingsRegistry.PlaybackDevice,
                                                                                          SettingsRegistry.PlaybackDeviceGuid,
                                                                                          MigrateSetting
                                                                                  ).ObserveOn(schedulerProvider.Single)
                                                                                  .Replay(1).RefCount();

        IObservable<MediaDeviceDescriptor> savedCaptureDeviceId = settingsService.MigrateAndGet(
                                                                                         SettingsRegistry.CaptureDevice,
                                                                                         SettingsRegistry.CaptureDeviceGuid,
                                                                                         MigrateSetting
                                                                                 ).ObserveOn(schedulerProvider.Single)
                                                                                 .Replay(1).RefCount();

        // CombineLatest emits nothing until the device list, the default ids and the saved ringer
        // choice have each produced a value; after that, any change in any of them re-runs the
        // selection.
        SelectedRingerAudioDevice = watcher.RenderDevicesStream
                                           .CombineLatest(watcher.DefaultRenderDevicesStream, savedRingerIdStream,
                                                          (devices, defRenderDevs, savedId) =>
                                                          {
                                                              // Without known default ids no fallback exists, so
                                                              // null is emitted and consumers must handle a null
                                                              // device.
                                                              if (defRenderDevs == null)
                                                              {
                                                                  return null;
                                                              }

                                                              string devId;
                                                              // Default and Communication choices follow whatever
                                                              // Windows currently reports, so the ringer moves
                                                              // when the system default changes.
                                                              if (savedId.Type == MediaDeviceType.Default)
                                                              {
                                                                  devId = defRenderDevs.Default.Value;
                                                              }
                                                              else if (savedId.Type == MediaDeviceType.Communication)
                                                              {
                                                                  devId = defRenderDevs.Communication.Value;
                                                              }
                                                              else
                                                              {
                                                                  // A Normal choice matches on the stable GUID part of
                                                                  // the id, because the full id can change on
                                                                  // reconnect; if that device is absent, the default
                                                                  // render id is used instead.
                                                                  devId = devices.FirstOrDefault(x => x.Id.StripGuid().Value == savedId.VceGuid)?.Id ??
                                                                          defRenderDevs.Default.Value;
                                                              }

                                                              // Second lookup covers an id that is not in the
                                                              // current list, for example a communication id "B"
                                                              // missing from devices, which falls back to the
                                                              // default render device; if that is missing too, the
                                                              // result is null.
                                                              return devices.FirstOrDefault(x => x.Id == devId) ??
                                                                     devices.FirstOrDefault(x => x.Id == defRenderDevs.Default.Value);
                                                          })
                                           .DistinctUntilChanged()
                                           .Replay(1).RefCount();

        // Pairs the saved playback and capture descriptors; the first AudioConfig appears only
        // after both settings have emitted.
        AudioDevicesConfigStream = savedPlaybackDeviceId
                                   .CombineLatest(savedCaptureDeviceId,
                                                  (savedPlaybackDev, savedCaptureDev) => new AudioConfig(savedPlaybackDev, savedCaptureDev))
                                   .Replay(1).RefCount();

        // Builds up to four entries in a fixed order: playback default, playback communication,
        // capture default, capture communication. Any entry whose id is not in the matching device
        // list is skipped, so an empty list results when neither set of defaults is known.
        DefaultDevicesStream =
            watcher.RenderDevicesStream
                   .CombineLatest(watcher.CaptureDevicesStream,
                                  watcher.DefaultRenderDevicesStream, watcher.DefaultCaptureDevicesStream,
                                  (renderDevices, captureDevices, defaultRenderDevs, defaultCaptureDevs) =>
                                  {
                                      var devices = new List<MediaDevice>();

                                      if (defaultRenderDevs != null)
                                      {
                                          // Each entry is named from the real device it points to,
                                          // so the display shows which physical device the default
                                          // currently is.
                                          var defDevice = renderDevices.FirstOrDefault(x => x.Id == defaultRenderDevs.Default.Value);
                                          if (defDevice != null)
                                          {
                                              devices.Add(CreateDefaultDevice(MediaDeviceType.Default, MediaDeviceDirection.Playback,
                                                                              defDevice.Id, defDevice.Name));
                                          }

                                          defDevice = renderDevices.FirstOrDefault(x => x.Id == defaultRenderDevs.Communication.Value);
                                          if (defDevice != null)
                                          {
                                              devices.Add(CreateDefaultDevice(MediaDeviceType.Communication, MediaDeviceDirection.Playback,
                                                                              defDevice.Id, defDevice.Name));
                                          }
                                      }

                                      // Capture defaults are handled independently of render
                                      // defaults, so a null on one side does not drop the other
                                      // side's entries.
                                      if (defaultCaptureDevs != null)
                                      {
                                          var defDevice = captureDevices.FirstOrDefault(x => x.Id == defaultCaptureDevs.Default.Value);
                                          if (defDevice != null)
                                          {
                                              devices.Add(CreateDefaultDevice(MediaDeviceType.Default, MediaDeviceDirection.Capture, defDevice.Id,
                                                                              defDevice.Name));
                                          }

                                          defDevice = captureDevices.FirstOrDefault(x => x.Id == defaultCaptureDevs.Communication.Value);
                                          if (defDevice != null)
                                          {
                                              devices.Add(CreateDefaultDevice(MediaDeviceType.Communication, MediaDeviceDirection.Capture,
                                                                              defDevice.Id, defDevice.Name));
                                          }
                                      }

                                      // DistinctUntilChanged below suppresses consecutive lists
                                      // that compare equal, and the Do step logs only lists that
                                      // pass.
                                      return devices.ToReadOnlyList();
                                  })
                   .DistinctUntilChanged()
                   .Do(devices => _logger.Debug("Default devices: {DefaultMediaDevices}", devices))
                   .Replay(1).RefCount();

        // Emits Unit whenever either device list emits. Publish().RefCount shares one subscription
        // but replays nothing, so a late subscriber sees only later updates.
        DevicesListUpdatedStream =
            _watcher.RenderDevicesStream.Merge(_watcher.CaptureDevicesStream)
                    .Select(_ => Unit.Default)
                    .Publish()
                    .RefCount();

        RingerDevicesStream = CreateRingerDevicesStream(savedRingerIdStream);
    }

    /// <summary>
    /// May emit null (see the selection lambda), and repeats are filtered by DistinctUntilChanged.
    /// </summary>
    public IObservable<DeviceInformation>     SelectedRingerAudioDevice { get; }
    public IObservable<RingerDeviceState>     RingerDevicesStream       { get; }
    public IObservable<ReadOnlyList<MediaDevice>> DefaultDevicesStream      { get; }
    public IObservable<AudioConfig>           AudioDevicesConfigStream  { get; }
    public IObservable<Unit>                  DevicesListUpdatedStream  { get; }

    /// <summary>
    /// The key written here is the first key passed to MigrateAndGet for capture above, the same
    /// key the saved-capture stream reads.
    /// </summary>
    public IObservable<Unit> SaveCaptureDevice(MediaDeviceDescriptor device)
        => _settingsService.Save(SettingsRegistry.CaptureDevice, device);

    public IObservable<Unit> SavePlaybackDevice(MediaDeviceDescriptor device)
        => _settingsService.Save(SettingsRegistry.PlaybackDevice, device);

    public IObservable<Unit> SaveRingerDevice(MediaDeviceDescriptor device)
        => _settingsService.Save(SettingsRegistry.RingerDevice, device);

    public void Dispose() => _subscriptions.Dispose();

    /// <summary>
    /// The id of the special entry is the stripped GUID of the real device, so a Default entry and
    /// the Normal entry for the same device share an id and differ only in Type. Any type other
    /// than Default gets the communication label.
    /// </summary>
    private MediaDevice CreateDefaultDevice(MediaDeviceType type, MediaDeviceDirection dir, string guid, string name)
        => new(guid.StripGuid().Value, GenerateDefaultItemName(name, MediaDeviceType.Default == type ? "t_Default" : "t_Communication"), dir, type);

    /// <summary>
    /// Produces the ringer choices list and the selected item from the render devices, the default
    /// render ids and the saved ringer descriptor.
    /// </summary>
    private IObservable<RingerDeviceState> CreateRingerDevicesStream(IObservable<MediaDeviceDescriptor> savedDeviceIdStream)
        => _watcher.RenderDevicesStream
                   .CombineLatest(_watcher.DefaultRenderDevicesStream, savedDeviceIdStream,
                                  (devices, defaultDevices, savedId) =>
                                  {
                                      var items = new List<MediaDevice>();

                                      // With defaultDevices null, the ?. makes the compared value
                                      // null, no device id equals it, and both special entries are
                                      // left out.
                                      var defDevice = devices.FirstOrDefault(x => x.Id == defaultDevices?.Default.Value);
                                      if (defDevice != null)
                                      {
                                          MediaDevice defaultRingerDevice = CreateDefaultDevice(MediaDeviceType.Default, MediaDeviceDirection.Playback,
                                                                                                defDevice.Id, defDevice.Name);
                                          items.Add(defaultRingerDevice);
                                      }

                                      defDevice = devices.FirstOrDefault(x => x.Id == defaultDevices?.Communication.Value);
                                      if (defDevice != null)
                                      {
                                          items.Add(CreateDefaultDevice(MediaDeviceType.Communication, MediaDeviceDirection.Playback, defDevice.Id,
                                                                        defDevice.Name));
                                      }

                                      // Every render device is listed once as Normal after the
                                      // special entries, so one physical device may appear both as
                                      // a Default or Communication entry and as a Normal entry.
                                      items.AddRange(devices.Select(device => new MediaDevice(device.Id.StripGuid().Value, device.Name,
                                                                                              MediaDeviceDirection.Playback,
                                                                                              MediaDeviceType.Normal)));

                                      // Selection order: exact descriptor match, then the Default
                                      // entry, then the first item. Example: saved GUID G with no
                                      // matching device and no known defaults picks the first
                                      // Normal item; with an empty list, sel is null.
                                      MediaDevice sel = items.FirstOrDefault(x => x.Descriptor.Equals(savedId))
                                                     ?? items.FirstOrDefault(x => x.Type == MediaDeviceType.Default) ??
                                                        items.FirstOrDefault();

                                      // DistinctUntilChanged below suppresses a state that
                                      // compares equal to the previous one.
                                      return new RingerDeviceState(items.ToReadOnlyList(), sel);
                                  })
                   .DistinctUntilChanged()
                   .Replay(1).RefCount();

    /// <summary>
    /// Reads the localized label under "&lt;resourceKey&gt;/Text", for example "t_Default/Text".
    /// </summary>
    private string GenerateDefaultItemName(string defaultDeviceName, string resourceKey)
    {
        string defaultDeviceResource = _localizationService.GetString($"{resourceKey}/Text");
        // Label L with device name Speakers gives "L - Speakers"; an empty device name gives just
        // L.
        return defaultDeviceName.IsEmpty() ? defaultDeviceResource : $"{defaultDeviceResource} - {defaultDeviceName}";
    }

    /// <summary>
    /// Converts the old string setting into a descriptor. An empty string or "Default" maps to
    /// Default, "Communication" maps to Communication, and any other text is wrapped as a
    /// VceMediaDevGuid for Normal matching by GUID.
    /// </summary>
    private static MediaDeviceDescriptor MigrateSetting(string oldSetting)
    {
        // Migrate legacy settings
        return oldSetting.IsEmpty() || oldSetting == DEV_DEFAULT
                   ? MediaDeviceDescriptor.Default
                   : oldSetting == DEV_COMMUNICATION
                       ? MediaDeviceDescriptor.Communication
                       : new MediaDeviceDescriptor(new VceMediaDevGuid(oldSetting));
    }
}
