/*
 * Merges the headset lists of several vendor repositories into one shared, replayed state stream
 * and turns that state into a list of selectable items. The constructor chooses the vendors,
 * starts the state stream, and wires two subjects. The first toggles integrations, saves the flag
 * and, when enabled, restores the saved device. The second runs user selections one at a time.
 * Every selection goes through SelectDeviceAsync, which clears the choice on the other vendors
 * before selecting on the device's own vendor.
 */
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Headsets.Fenlario;
using _talraNo.Headsets.Poly;
using _talraNo.Headsets.Yealink;
using Serilog;

namespace _talraNo.Headsets;

public class DevicesRepoImpl : IDevicesRepo
{
    private readonly IVendorDevicesRepo[] _deviceRepos;
    private readonly ISettingsService _settingsService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IAsserts _asserts;
    private readonly ILogger _log;
    private readonly IObservable<DeviceRepoState> _stateStream;
    private readonly Subject<string> _desiredDeviceSubj = new();
    private readonly Subject<bool> _enabledSubj = new();
    /// <summary>
    /// Written by SelectDeviceAsync and UnselectAll and read by CreateStateStream when it builds a
    /// state. Changing it pushes nothing, so the new id shows up only on the next vendor emission.
    /// </summary>
    private string _currentDesiredDevice = string.Empty;

    /// <summary>
    /// Returns the given manager only when Yealink is available, otherwise null, so the switch
    /// below leaves it out of the vendor array.
    /// </summary>
    private static YealinkManager? GetYealinkManager(YealinkManager yealinkManager) => YealinkManager.IsYealinkAvailable()
        ? yealinkManager
        : null;

    public DevicesRepoImpl(
        FenlarioService fenlarioService,
        PolyManager plantronicsManager,
        YealinkManager yealinkManager,
        ISettingsService settingsService,
        ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider,
        ILocalizationService localizationService,
        IAsserts asserts)
    {
        _settingsService = settingsService;
        _schedulerProvider = schedulerProvider;
        _asserts = asserts;
        _log = loggerFactory.Get<DevicesRepoImpl>();

        // This array order sets the order of devices in each combined state and which repository
        // First finds for a vendor.
        _deviceRepos = GetYealinkManager(yealinkManager) switch
        {
            YealinkManager available => [fenlarioService, available, plantronicsManager],
            _ => [fenlarioService, plantronicsManager]
        };

        _stateStream = CreateStateStream();
        // Subscribing here keeps the RefCount connected, so Replay(1) always holds the latest
        // state for the Take(1) reads in SelectDeviceAsync and LoadPreferredDevice.
        _stateStream.Subscribe();

        // The stored flag is read once and then followed by SetEnabled values.
        // DistinctUntilChanged drops repeats, so SetEnabled(true) while already enabled does
        // nothing. SwitchMap drops a pending restore when the flag flips.
        settingsService.Get(SettingsRegistry.HeadsetIntegrations)
            .Take(1)
            .Concat(_enabledSubj)
            .DistinctUntilChanged()
            .SwitchMap(enabled =>
            {
                foreach (var repo in _deviceRepos)
                    repo.SetEnabled(enabled);

                return enabled
                    ? settingsService.Save(SettingsRegistry.HeadsetIntegrations, enabled)
                        .Concat(LoadPreferredDevice(_stateStream))
                    : settingsService.Save(SettingsRegistry.HeadsetIntegrations, enabled);
            })
            .Subscribe();

        // DistinctUntilChanged ignores a repeat of the previous id, even if that attempt failed.
        // ConcatMap runs selections one after another. OnErrorComplete on each inner task logs the
        // failure and keeps this pipeline alive.
        _desiredDeviceSubj
            .DistinctUntilChanged()
            .ConcatMap(desiredDeviceId => SelectDeviceAsync(desiredDeviceId)
                .ToObservable()
                .OnErrorComplete(e => _log.Error(e, "Failed to set desired device")))
            .Subscribe();

        IsEnabled = settingsService.Get(SettingsRegistry.HeadsetIntegrations);

        // Both placeholders use an empty id, so they never match a real device in
        // SelectDeviceAsync.
        var noSelectedItem = new DeviceItem(
            new Device(string.Empty, Vendor.Fenlario, localizationService.GetString("t_ChooseHeadset/Text"), 0),
            IsSelected: true
        );
        var noDevicesItem = new DeviceItem(
            new Device(string.Empty, Vendor.Fenlario, localizationService.GetString("t_HeadSetNone/Text"), 0), true);

        Items = _stateStream
            .Select(state =>
            {
                var devices = state.Devices.Select(dev => new DeviceItem(dev, IsSelected: dev.Id == state.DesiredDeviceId));

                // For example, no devices gives only the "none" item. Devices A and B with desired
                // id "" match nothing, so "choose headset" is prepended and shown as selected.
                if (state.Devices.IsEmpty())
                {
                    devices = devices.Prepend(noDevicesItem);
                }
                else if (state.Devices.None(dev => dev.Id == state.DesiredDeviceId))
                {
                    devices = devices.Prepend(noSelectedItem);
                }

                return devices.ToReadOnlyList();
            })
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();
    }

    public IObservable<ReadOnlyList<DeviceItem>> Items { get; }

    public void SelectDevice(string deviceId)
    {
        _log.Debug("Select device {HeadsetDeviceId}", deviceId);

        // Empty ids are dropped here, so this method cannot clear the selection.
        if (deviceId.IsNotEmpty())
            _desiredDeviceSubj.OnNext(deviceId);
    }

    public IObservable<bool> IsEnabled { get; }

    public void SetEnabled(bool enabled) => _enabledSubj.OnNext(enabled);

    /// <summary>
    /// Completes at once when no device id is saved. Otherwise it waits for the saved device to
    /// appear and then retries selecting it without saving again.
    /// </summary>
    private IObservable<Unit> LoadPreferredDevice(IObservable<DeviceRepoState> stateStream)
    {
        return _settingsService.Get(SettingsRegistry.HeadsetIntegrationsPreferedDeviceId)
            .Take(1)
            .SwitchMap(deviceId =>
            {
                if (deviceId.IsEmpty())
                    return Observable.Empty<Unit>();

                // Emits true at once, then false on the user's first selection. SwitchMap then
                // drops the restore.
                return _desiredDeviceSubj
                    .Take(1)
                    .Select(_ => false)
                    .StartWith(true)
                    .SwitchMap(waitForDevice =>
                    {
                        if (!waitForDevice)
                        {
                            _log.Debug("Device restore is skipped, as the user has selected a new device");
                            return Observable.Empty<Unit>();
                        }

                        // Skips states that lack the saved id and continues with the first state
                        // that contains it.
                        return stateStream
                            .SelectNotNull(state =>
                            {
                                var res = state.Devices.FirstOrDefault(device => device.Id == deviceId);

                                if (res is null)
                                    _log.Verbose("Saved device is not available now ({DeviceId})", deviceId);

                                return res;
                            })
                            .Take(1)
                            .SelectMany(savedDevice =>
                            {
                                // Device might unpair/re-pair back, so we need to retry
                                return Observable
                                    .Interval(TimeSpan.FromSeconds(2), _schedulerProvider.Main)
                                    .StartWith(1)
                                    .Select(_ => Observable.FromAsync(async () =>
                                    {
                                        // A failed attempt returns false instead of throwing, so
                                        // the interval keeps retrying.
                                        try
                                        {
                                            _log.Debug("Restoring the last selected device - {DeviceId}", deviceId);
                                            await SelectDeviceAsync(deviceId, save: false);
                                            return true;
                                        }
                                        catch (Exception e)
                                        {
                                            _log.Error(e, "Failed to restore the selected device");
                                            return false;
                                        }
                                    }, _schedulerProvider.Main))
                                    .Concat()
                                    .TakeUntil(success => success)
                                    .SelectUnit();
                            });
                    });
            });
    }

    private IObservable<DeviceRepoState> CreateStateStream()
    {
        // CombineLatest emits only after every vendor stream has emitted at least once.
        return _deviceRepos
            .Select(repo => repo.StateStream
                .Select(state => (repo, state))
                .Do(_ => _asserts.AssertMainThread()))
            .CombineLatest(repoAndStates =>
            {
                var devices = repoAndStates
                    .Select(repoAndState => repoAndState.state.Devices)
                    .SelectMany(devs => devs)
                    .ToReadOnlyList();

                // ActiveDevice is always null in states built here.
                Device? activeDevice = null;
                // True only when every vendor reports that its initial search has completed.
                var initialSearchCompleted = repoAndStates.All(repoAndState => repoAndState.state.InitialSearchCompleted);
                return new DeviceRepoState(devices, activeDevice, _currentDesiredDevice, initialSearchCompleted);
            })
            .DistinctUntilChanged()
            .Do(state => _log.Debug("State - {DevicesRepoState}", state))
            .Replay(1)
            .RefCount();
    }

    private async Task SelectDeviceAsync(string desiredDeviceId, bool save = true)
    {
        // The preference is saved before the device lookup, so an id that is not found is still
        // stored.
        _log.Debug("SelectDeviceAsync - {DeviceId}, save={SaveSelectedDevice}", desiredDeviceId, save);

        if (save)
            await _settingsService.Save(SettingsRegistry.HeadsetIntegrationsPreferedDeviceId, desiredDeviceId);

        if (desiredDeviceId.IsEmpty())
        {
            UnselectAll();
            return;
        }

        // Reads the replayed latest state, which holds the combined device list.
        var state = await _stateStream.Take(1);
        var selectedDev = state.Devices.FirstOrDefault(dev => dev.Id == desiredDeviceId);

        if (selectedDev is null)
        {
            _log.Warning("Selected device not found {DeviceId}", desiredDeviceId);
            UnselectAll();
            return;
        }

        // Unselect all other vendors
        var repoState = _deviceRepos.First(repoState => repoState.Vendor == selectedDev.Vendor);

        foreach (var repo in _deviceRepos)
        {
            if (repo.Vendor != repoState.Vendor)
                repo.SelectDevice(string.Empty);
        }

        _log.Debug(">> Select {HeadsetVendor} => {HeadsetName}, save={SaveSelectedDevice}",
            selectedDev.Vendor, selectedDev.Name, save);

        // Set before the vendor selects, so the state emitted in response carries the new id.
        _currentDesiredDevice = desiredDeviceId;

        repoState.SelectDevice(desiredDeviceId);
    }

    /// <summary>
    /// Clears the stored id and sends an empty selection to every vendor.
    /// </summary>
    private void UnselectAll()
    {
        _log.Debug(">> Unselect all");

        _currentDesiredDevice = string.Empty;

        foreach (var repoState in _deviceRepos)
        {
            repoState.SelectDevice(string.Empty);
        }
    }
}

/// <summary>
/// Record equality lets the state stream's DistinctUntilChanged skip identical states.
/// </summary>
public record DeviceRepoState(
    ReadOnlyList<Device> Devices,
    Device? ActiveDevice,
    string? DesiredDeviceId,
    bool InitialSearchCompleted)
{
    public static readonly DeviceRepoState Initial = new(ReadOnlyList<Device>.Empty, null, string.Empty, false);
    /// <summary>
    /// Differs from Initial only in that InitialSearchCompleted is true.
    /// </summary>
    public static readonly DeviceRepoState Empty = new(ReadOnlyList<Device>.Empty, null, string.Empty, true);

    /// <summary>
    /// Null when the desired id is empty or missing from Devices.
    /// </summary>
    public Device? DesiredDevice => Devices?.FirstOrDefault(dev => dev.Id == DesiredDeviceId);
}

public record DeviceItem(Device Device, bool IsSelected);
