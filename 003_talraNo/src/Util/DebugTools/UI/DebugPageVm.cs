/*
 * Feeds a debug view with live, sortable counter statistics from the instance registry. Each
 * registry counter is snapshotted into a CounterItem and re-snapshotted every 500 ms. The items
 * are then de-duplicated, sorted by a comparer built from SortSettings, and bound on the main
 * scheduler into Items. The pipeline is only subscribed while the view model is activated.
 */
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using DynamicData;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Util.DebugTools.UI;

/// <summary>
/// Holds an immutable snapshot of one counter. Record value equality lets DistinctValues treat
/// snapshots with identical fields as one item.
/// </summary>
public record CounterItem(string Tag, int Created, int Disposed, int Alive, int Active, int Uncollected);

public class DebugPageVm : ReactiveObject, IActivatableViewModel
{
    /// <summary>
    /// Assigned by Bind in the constructor, so Items is non-null from construction, but it only
    /// fills after activation.
    /// </summary>
    private readonly ReadOnlyObservableCollection<CounterItem> _items;

    public DebugPageVm(ISchedulerProvider schedulerProvider)
    {
        Activator = new ViewModelActivator();

        // Set before the comparer stream is built so the first sort is by Tag ascending.
        SortSettings = new SortSettings(SortByColumn.Tag, SortOrder.Ascending);

        // Emits a new comparer whenever SortSettings changes, which makes Sort reorder the
        // existing items without rebuilding the source.
        var comparerObservable = this.WhenAnyValue(vm => vm.SortSettings).Select(sortSettings =>
        {
            IComparer<CounterItem>? comparer = sortSettings.Order switch
            {
                SortOrder.Ascending =>  GetComparerAscending(sortSettings.SortBy),
                SortOrder.Descending => GetComparerDescending(sortSettings.SortBy),
                _ => throw new NotImplementedException()
            };
            return comparer;
        });

        // Every row gets its own 500 ms timer that forces a refresh. Passing true to Transform
        // rebuilds the CounterItem on each refresh, so the counts stay current.
        var filter = InstanceRegistry.Instance.Counters
            .Connect()
            .AutoRefreshOnObservable(row => Observable.Interval(TimeSpan.FromMilliseconds(500)))
            .Transform(counter => new CounterItem(counter.Tag, counter.Created, counter.Disposed, counter.Alive, counter.Active, counter.Uncollected), true);

        // Sort is given a reset threshold of 50, so large change batches reset the bound list
        // instead of applying moves one by one. ObserveOn keeps the collection updates on the UI
        // thread.
        var itemsStream = filter
            .DistinctValues(item => item)
            .Sort(comparerObservable, SortOptions.None, null, 50)
            .ObserveOn(schedulerProvider.Main)
            .Bind(out _items);
        

        // Subscribing only on activation and disposing on deactivation stops the per-row timers
        // whenever the view is inactive.
        this.WhenActivated(subscription =>
        {
            itemsStream.Subscribe().DisposeWith(subscription);
        });
    }
    
    public ReadOnlyObservableCollection<CounterItem> Items => _items;

    public ViewModelActivator Activator { get; }

    [Reactive] public SortSettings SortSettings { get; set; }

    /// <summary>
    /// Breaks ties on Tag and then Alive, so rows with equal counts keep a stable order. For
    /// example, two rows with Created 5 sort as "A" before "B".
    /// </summary>
    private static IComparer<CounterItem> GetComparerAscending(SortByColumn sortBy)
    {
        return sortBy switch
        {
            SortByColumn.Tag => OrderedComparer<CounterItem>.OrderBy(x => x.Tag).ThenBy(x => x.Alive),
            SortByColumn.Created => OrderedComparer<CounterItem>.OrderBy(x => x.Created).ThenBy(x => x.Tag).ThenBy(x => x.Alive),
            SortByColumn.Active => OrderedComparer<CounterItem>.OrderBy(x => x.Active).ThenBy(x => x.Tag).ThenBy(x => x.Alive),
            SortByColumn.Disposed => OrderedComparer<CounterItem>.OrderBy(x => x.Disposed).ThenBy(x => x.Tag).ThenBy(x => x.Alive),
            SortByColumn.Alive => OrderedComparer<CounterItem>.OrderBy(x => x.Alive).ThenBy(x => x.Tag),
            SortByColumn.Uncollected => OrderedComparer<CounterItem>.OrderBy(x => x.Uncollected).ThenBy(x => x.Tag).ThenBy(x => x.Alive),
            _ => throw new NotImplementedException()
        };
    }

    /// <summary>
    /// Only the primary key is reversed. The Tag and Alive tie-breakers remain ascending, so equal
    /// counts still list "A" before "B".
    /// </summary>
    private static IComparer<CounterItem> GetComparerDescending(SortByColumn sortBy)
    {
        return sortBy switch
        {
            SortByColumn.Tag => OrderedComparer<CounterItem>.OrderByDescending(x => x.Tag).ThenBy(x => x.Alive),
            SortByColumn.Created => OrderedComparer<CounterItem>.OrderByDescending(x => x.Created).ThenBy(x => x.Tag).ThenBy(x => x.Alive),
            SortByColumn.Active => OrderedComparer<CounterItem>.OrderByDescending(x => x.Active).ThenBy(x => x.Tag).ThenBy(x => x.Alive),
            SortByColumn.Disposed => OrderedComparer<CounterItem>.OrderByDescending(x => x.Disposed).ThenBy(x => x.Tag).ThenBy(x => x.Alive),
            SortByColumn.Alive => OrderedComparer<CounterItem>.OrderByDescending(x => x.Alive).ThenBy(x => x.Tag),
            SortByColumn.Uncollected => OrderedComparer<CounterItem>.OrderByDescending(x => x.Uncollected).ThenBy(x => x.Tag).ThenBy(x => x.Alive),
            _ => throw new NotImplementedException()
        };
    }
}
