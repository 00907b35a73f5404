using System.Collections.Immutable;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData.Binding;
using ReactiveUI;
using _talraNo.Data.Settings.Extensions;
using _talraNo.Platform;
using _talraNo.Telephony;
using _talraNo.Controls.Selectors;
using _talraNo.Data.Util;

namespace _talraNo.Data.Settings.UI;
/// <summary>
/// Ringer device selector; owns its subscriptions, so Dispose must be called to stop saving
/// selections.
/// </summary>
public sealed class RingerSelectorVm : ReactiveUI.ReactiveObject, IDisposable
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IAudioDeviceSource _audioDeviceSource;
    private readonly CompositeDisposable _subscriptions = new();

    public DynamicSelectorVm<MediaDeviceSelectorItem> DynamicSelector { get; }

    public RingerSelectorVm(
        ISchedulerProvider schedulerProvider,
        IAudioDeviceSource audioDeviceSource,
        IAsserts asserts)
    {
        _schedulerProvider = schedulerProvider;
        _audioDeviceSource = audioDeviceSource;
        DynamicSelector = new(schedulerProvider, asserts);

        DynamicSelector
            .Activate(
                GetItemsStream(), GetAvailabilityStream(),
                MediaDeviceSelectorItem.Comparer)
            .DisposeWith(_subscriptions);

        ReflectSelectedItemChanges();
    }

    public void Dispose() => _subscriptions.Dispose();

    private void ReflectSelectedItemChanges()
    {
        // Skip(1) drops the first distinct descriptor, which reflects the already saved device, so
        // only later user changes are saved. SwitchMap abandons a pending save when a newer
        // selection arrives.
        DynamicSelector.GetSelectedItemStream()
            .WhereNotNull()
            .Select(selectedItem => selectedItem.Descriptor)
            .DistinctUntilChanged()
            .Skip(1)
            .SwitchMap(_audioDeviceSource.SaveRingerDevice)
            .Subscribe()
            .DisposeWith(_subscriptions);
    }

    private IObservable<IImmutableList<MediaDeviceSelectorItem>> GetItemsStream()
    {
        // Items are rebuilt only when the device list changes, so a change to just the selected
        // device produces no new items here.
        return _audioDeviceSource.RingerDevicesStream
            .DistinctUntilChanged(devs => devs.MediaDevices)
            .Select(deviceItems =>
            {
                var items = deviceItems.MediaDevices.Select(deviceItem =>
                    deviceItem.MapToSelectorItem(deviceItems.SelectedDevice));
                return items.ToImmutableList();
            })
            .ObserveOn(_schedulerProvider.Main);
    }

    private IObservable<bool> GetAvailabilityStream()
    {
        // Available only when at least one ringer device exists; an empty list disables the
        // selector.
        return _audioDeviceSource.RingerDevicesStream
            .ObserveOn(_schedulerProvider.Main)
            .Select(deviceItems => deviceItems.MediaDevices.Count != 0);
    }
}
