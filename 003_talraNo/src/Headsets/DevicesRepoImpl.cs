/*
 * Merges the device lists of each vendor repository into one replayed state stream, turns it into
 * a selectable item list headed by a placeholder entry, and stores the enabled flag and preferred
 * device id in settings. Turning the integration on passes the flag to every vendor repository,
 * saves it, and then tries once to restore the saved device, unless the user picks a device first.
 * Selection requests pass through a subject and ConcatMap, so each SelectDeviceAsync finishes
 * before the next one starts. SelectDeviceAsync records the id in _currentDesiredDevice, and the
 * state stream reads that id whenever it recombines.
 */
using System.Reactive;
using System.Reactive.Disposables;
using _talraNo.Data.Util;
using _talraNo.Headsets.Fenlario;
using _talraNo.Headsets.Yealink;
using _talraNo.Data.Settings;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Serilog;

namespace _talraNo.Headsets;

public class DevicesRepoImpl : IDevicesRepo
{
    /// <summary>
    /// Order matters: device lists are concatenated in this order, and the first repository whose
    /// Vendor matches handles a selection.
    /// </summary>
    private readonly IVendorDevicesRepo[] _deviceRepos;

    private readonly ISettingsService _settingsService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _log;

    private readonly IObservable<DeviceRepoState> _stateStream;

    private readonly Subject<string> _desiredDeviceSubj = new();
    private readonly Subject<bool> _enabledSubj = new();

    /// <summary>
    /// Read only inside the CombineLatest selector, so a changed id reaches DesiredDeviceId on the
    /// next vendor emission, not at once.
    /// </summary>
    private string _currentDesiredDevice = string.Empty;

    public DevicesRepoImpl(
        FenlarioService fenlarioService,
        ISettingsService settingsService,
        ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider,
        ILocalizationService localizationService)
    {
        _settingsService = settingsService;
        _schedulerProvider = schedulerProvider;
        _log = loggerFactory.Get<DevicesRepoImpl>();
        
        var yealinkManager = GetYealinkManager();
        
        // Yealink is included only when its SDK reports it is available; Fenlario is always present.
        _deviceRepos = yealinkManager is not null ? [fenlarioService, yealinkManager] : [fenlarioService];
        _stateStream = CreateStateStream();
        // Keeps the RefCount connection open so Replay(1) always holds a state for later Take(1)
        // calls.
        _stateStream.Subscribe();

        // The stored flag is read once, then user changes follow. Repeats are dropped, and
        // SwitchMap disposes a pending device restore when the flag flips.
        settingsService.Get(SettingsRegistry.HeadsetEntegrations)
            .Take(1)
            .Concat(_enabledSubj)
            .DistinctUntilChanged()
            .SwitchMap(enabled =>
            {
                foreach (var repoState in _deviceRepos)
                    repoState.SetEnabled(enabled);

                return enabled
                    ? settingsService.Save(SettingsRegistry.HeadsetEntegrations, enabled)
                        .Concat(LoadPreferedDevice(_stateStream))
                    : settingsService.Save(SettingsRegistry.HeadsetEntegrations, enabled);
            })
            .Subscribe();

        // Repeating the last requested id does nothing. OnErrorComplete logs a failure and ends
        // only that inner request, so later selections still run.
        _desiredDeviceSubj
            .DistinctUntilChanged()
            .ConcatMap(desiredDeviceId =>
                SelectDeviceAsync(desiredDeviceId)
                    .ToObservable()
                    .OnErrorComplete(e => _log.Error(e, "Failed to set desired device")))
            .Subscribe();

        IsEnabled = settingsService.Get(SettingsRegistry.HeadsetEntegrations);
        
        var defaultDev = new Device(String.Empty, Vendor.Fenlario,
            localizationService.GetString("t_ChooseHeadset/Text"));
        Items = _stateStream
            .Select(state =>
            {
                // The placeholder is marked selected when there are no devices or none matches the
                // desired id. For example, with devices A and B and desired id "C", the
                // placeholder alone is selected.
                bool selected = state.Devices.IsEmpty() || state.Devices.None(dev => dev.Id == state.DesiredDeviceId);

                var defaulDevItem = new DeviceItem(defaultDev, selected);

                return state.Devices
                    .Select(dev => new DeviceItem(dev, dev.Id == state.DesiredDeviceId))
                    .Prepend(defaulDevItem)
                    .ToReadOnlyList();
            })
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();
    }

    public IObservable<ReadOnlyList<DeviceItem>> Items { get; }

    public void SelectDevice(string deviceId)
    {
        _log.Debug("Select device {HeadsetDeviceId}", deviceId);
        _desiredDeviceSubj.OnNext(deviceId);
    }

    public IObservable<bool> IsEnabled { get; }

    public void SetEnabled(bool enabled)
    {
        _enabledSubj.OnNext(enabled);
    }

    private IObservable<Unit> LoadPreferedDevice(IObservable<DeviceRepoState> stateStream)
    {
        return _settingsService
            .Get(SettingsRegistry.HeadsetEntegrationsPreferedDeviceId)
            .Take(1)
            .SwitchMap(deviceId =>
            {
                // Nothing to restore when no preferred id was saved.
                if (deviceId.IsEmpty())
                    return Observable.Empty<Unit>();

                // Emits true at once and false on the first user selection. The false value makes
                // SwitchMap drop the restore attempt, so a manual choice wins.
                return _desiredDeviceSubj
                    .Take(1)
                    .Select(_ => false)
                    .StartWith(true)
                    .SwitchMap(waitForDevice =>
                    {
                        if(!waitForDevice)
                            return Observable.Empty<Unit>();
                        
                        // The restore waits until every vendor has finished its initial search,
                        // then waits one more second on the main scheduler.
                        return stateStream
                            .Where(state => state.InitialSearchCompleted)
                            .Take(1)
                            .Delay(TimeSpan.FromSeconds(1), _schedulerProvider.Main)
                            .SwitchMap(state =>
                            {
                                var savedDevice = state.Devices.FirstOrDefault(device => device.Id == deviceId);
                                if (savedDevice == null)
                                {
                                    _log.Debug("Saved device is not available now ({DeviceId})", deviceId);
                                    // RetryWhen resubscribes after this, so the wait and the delay
                                    // run again until the saved device appears.
                                    throw new RetryException();
                                }

                                var repoState = _deviceRepos.First(repo => repo.Vendor == savedDevice.Vendor);

                                _log.Debug("Saved device loaded - {Device}", deviceId);
                                // Passing false keeps the restore from writing the same id back to
                                // settings.
                                return SelectDeviceAsync(deviceId, false).ToObservable();
                            })
                            .RetryWhen(errorsStream => errorsStream.Select(err => err is RetryException));
                    });
            });
    }

    private IObservable<DeviceRepoState> CreateStateStream()
    {
        return _deviceRepos
            .Select(repo => repo.StateStream.Select(state => (repo, state)))
            .CombineLatest(repoAndStates =>
            {
                // Flattens every vendor's devices into one list in repository order.
                var devices = repoAndStates.Select(repoAndState => repoAndState.state.Devices).SelectMany(devs => devs)
                    .ToReadOnlyList();
                Device? probarblyDesiredDevice = null;
                // True only when all vendor states report their initial search as completed.
                var initialSearchCompleted = repoAndStates.All(repoAndState => repoAndState.state.InitialSearchCompleted);

                return new DeviceRepoState(
                    devices,
                    probarblyDesiredDevice,
                    _currentDesiredDevice,
                    initialSearchCompleted);
            })
            .DistinctUntilChanged()
            .Do(state => _log.Debug("State - {DevicesRepoState}", state))
            .Replay(1)
            .RefCount();
    }

    private class RetryException : Exception
    {
    }

    private async Task SelectDeviceAsync(string desiredDeviceId, bool save = true)
    {
        _log.Debug("SelectDeviceAsync - {DeviceId}", desiredDeviceId);

        // The id is saved before the lookup, so a device that is absent now, or an empty id, is
        // still stored as the preference.
        if (save)
            await _settingsService.Save(SettingsRegistry.HeadsetEntegrationsPreferedDeviceId, desiredDeviceId);

        // An empty id stands for the placeholder entry and clears every vendor's selection.
        if (desiredDeviceId.IsEmpty())
        {
            UnselectAll();
            return;
        }

        // Awaits the latest replayed state rather than a new emission.
        var state = await _stateStream.Take(1);
        var selectedDev = state.Devices.FirstOrDefault(dev => dev.Id == desiredDeviceId);
        if (selectedDev == null)
        {
            _log.Warning("Selected device not found {DeviceId}", desiredDeviceId);
            UnselectAll();
            return;
        }
        
        var repoState = _deviceRepos.First(repo => repo.Vendor == selectedDev.Vendor);

        // Other vendors are cleared first so that at most one vendor holds a selection.
        foreach (var r in _deviceRepos)
        {
            if (r.Vendor != repoState.Vendor)
                r.SelectDevice(string.Empty);
        }
        
        _log.Debug(">> Select {HeadsetVendor} => {HeadsetName}", selectedDev.Vendor, selectedDev.Name);

        // Set before the vendor call so the next recombined state reports this id.
        _currentDesiredDevice = desiredDeviceId;
        repoState.SelectDevice(desiredDeviceId);
    }

    private void UnselectAll()
    {
        _log.Debug(">> Unselect all");
        _currentDesiredDevice = string.Empty;

        foreach (var repo in _deviceRepos)
        {
            repo.SelectDevice(string.Empty);
        }
    }

    /// <summary>
    /// Resolves the manager from the app's service container only when its SDK reports
    /// availability; otherwise returns null.
    /// </summary>
    private static YealinkManager? GetYealinkManager()
    {
        if (YealinkManager.IsYealinkAvailable())
        {
            return App.GetService<YealinkManager>();
        }

        return null;
    }
}
