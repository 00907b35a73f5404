/*
 * Exposes the instance registry's counters to a ReactiveUI page, bound into a read-only collection
 * on the main scheduler only while the view model is active.
 */
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;

namespace _talraNo.Util.DebugTools.UI;

public class ReactiveDebugPage: ReactivePage<DebugPageVm>
{
}

public class DebugPageVm : ReactiveObject, IActivatableViewModel
{
    public ReactiveUI.ViewModelActivator Activator { get; } = new();

    private readonly ReadOnlyObservableCollection<InstanceRegistry.Row> _items;

    public DebugPageVm(ISchedulerProvider schedulerProvider)
    {
        var itemsStream = InstanceRegistry.Instance.Counters
                                        .ObserveOn(schedulerProvider.Main)
                                        .Bind(out _items, 25);

        this.WhenActivated(subscription =>
        {
            // The collection exists from construction but is filled only while subscribed;
            // deactivation disposes the subscription and stops updates.
            itemsStream.Subscribe().DisposeWith(subscription);
        });
    }

    public ReadOnlyObservableCollection<InstanceRegistry.Row> Items => _items;
}
