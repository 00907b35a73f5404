using System.Collections.Immutable;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Controls.Selectors;
using _talraNo.Data.Util;
using _talraNo.Headsets;
using DynamicData.Binding;
using ReactiveUI;

namespace _talraNo.Data.Settings.UI;

/// <summary>
/// Bridges the device repository and the selector: device list and enabled state flow in, selection
/// and availability flow back out.
/// </summary>
public sealed class HeadsetSelectorVm : ReactiveObject, IDisposable {
    private readonly CompositeDisposable _subscriptions = [];
    private readonly IDevicesRepo _devicesRepository;
    private readonly ISchedulerProvider _schedulerProvider;
    
    public DynamicSelectorVm<HeadsetSelectorItem> DynamicSelector { get; }

    public HeadsetSelectorVm(ISchedulerProvider schedulerProvider, IDevicesRepo devicesRepository, IAsserts asserts)
    {
        _devicesRepository = devicesRepository;
        _schedulerProvider = schedulerProvider;
        DynamicSelector = new DynamicSelectorVm<HeadsetSelectorItem>(schedulerProvider, asserts);
        DynamicSelector.Activate(GetItemsStream(), GetAvailabilityStream(), GetItemsComparer()).DisposeWith(_subscriptions);
        
        ReflectSelectedItemChanges();
        ReflectSelectorAvailabilityChanges();
    }
    
    public void Dispose() => _subscriptions.Dispose();

    /// <summary>
    /// Skip(1) drops the selection that arrives when the list first loads, so only a user's choice
    /// calls SelectDevice; DistinctUntilChanged keeps repeated list updates with the same selection
    /// from selecting the device again.
    /// </summary>
    private void ReflectSelectedItemChanges() => DynamicSelector.GetSelectedItemStream(false)
        .Select(selectedItem => selectedItem.Id)
        .DistinctUntilChanged()
        .Skip(1)
        .Do(_devicesRepository.SelectDevice)
        .Subscribe()
        .DisposeWith(_subscriptions);

    /// <summary>
    /// Writes availability back to the repository, which also feeds the selector through
    /// GetAvailabilityStream; DistinctUntilChanged stops repeated equal values.
    /// </summary>
    private void ReflectSelectorAvailabilityChanges() => this.WhenValueChanged(vm => vm.DynamicSelector.IsAvailable, false)
        .DistinctUntilChanged()
        .Subscribe(_devicesRepository.SetEnabled)
        .DisposeWith(_subscriptions);

    /// <summary>
    /// Switches to the main scheduler before building items, since the selector drives UI state.
    /// </summary>
    private IObservable<IImmutableList<HeadsetSelectorItem>> GetItemsStream() => _devicesRepository.Items
        .ObserveOn(_schedulerProvider.Main)
        .Select(deviceItems =>
            deviceItems
                .Select(deviceItem => new HeadsetSelectorItem(deviceItem.Device.Id, deviceItem.Device.Name, deviceItem.IsSelected))
                .ToImmutableList());
    
    private IObservable<bool> GetAvailabilityStream() => _devicesRepository.IsEnabled;

    /// <summary>
    /// Items with an empty Id sort before those with one (false orders before true), then by name.
    /// </summary>
    private static IComparer<HeadsetSelectorItem> GetItemsComparer() =>
            OrderedComparer<HeadsetSelectorItem>.OrderBy(item => item.Id.IsNotEmpty())
                .ThenBy(item => item.Name);
}
