using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using _talraNo.Controls.Selectors;
using _talraNo.Data.Settings.Extensions;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;

namespace _talraNo.Data.Settings.UI;

/// <summary>
/// Owns its subscriptions; Dispose must be called to stop reacting to device changes and to stop
/// pushing selections to the call manager.
/// </summary>
public sealed class MicrophoneSelectorVm : ReactiveObject, IDisposable
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ICallManager _callManager;

    public DynamicSelectorVm<MediaDeviceSelectorItem> DynamicSelector { get; }

    private readonly CompositeDisposable _subscriptions = new();

    public MicrophoneSelectorVm(ISchedulerProvider schedulerProvider, ICallManager callManager, IAsserts asserts)
    {
        _schedulerProvider = schedulerProvider;
        _callManager = callManager;

        DynamicSelector = new DynamicSelectorVm<MediaDeviceSelectorItem>(schedulerProvider, asserts);
        DynamicSelector.Activate(GetItemsStream(), GetAvailabilityStream(), MediaDeviceSelectorItem.Comparer)
            .DisposeWith(_subscriptions);

        ReflectSelectedItemChanges();
    }

    public void Dispose() => _subscriptions.Dispose();

    private void ReflectSelectedItemChanges()
    {
        DynamicSelector.GetSelectedItemStream(false)
        .Select(selectedItem =>
        {
            return selectedItem.Descriptor;
        })
        .DistinctUntilChanged()
        .Skip(1) // We don't need the initial synchronous signal
        .SwitchMap(_callManager.SetCaptureDevice)
        .Subscribe()
        .DisposeWith(_subscriptions);
    }

    private IObservable<IImmutableList<MediaDeviceSelectorItem>> GetItemsStream()
    {
        return _callManager.MediaDevicesStream
            .ObserveOn(_schedulerProvider.Main)
            .DistinctUntilChanged(devices => devices.CaptureDevices)
            .Select(deviceItems => deviceItems.CaptureDevices
                    .Select(deviceItem => deviceItem.MapToSelectorItem(deviceItems.SelectedCaptureDevice))
                .ToImmutableList());
    }

    private IObservable<Boolean> GetAvailabilityStream()
    {
        return _callManager.MediaDevicesStream
            .ObserveOn(_schedulerProvider.Main)
            .Select(deviceItems => deviceItems.CaptureDevices.Count != 0);
    }
}
