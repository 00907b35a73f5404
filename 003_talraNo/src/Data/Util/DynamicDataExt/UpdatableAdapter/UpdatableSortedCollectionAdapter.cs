/*
 * Mirrors a sorted keyed change stream into an observable collection of disposable view items,
 * keeping the collection in the same order as the source. Initial loads, comparer changes, resets
 * and data changes above the threshold dispose every item and reload from the full sorted
 * snapshot. Smaller data changes and reorders are applied one at a time by index. After each call,
 * an assertion checks that no disposed item is left in the collection.
 */
using DynamicData;
using DynamicData.Binding;

namespace _talraNo.Data.Util.DynamicDataExt.UpdatableAdapter;

public class UpdatableSortedCollectionAdapter<TObject, TKey, TItem>
    : IUpdatableSortedCollectionAdapter<TObject, TKey, TItem> where TItem : IUpdatableItem<TObject, TKey>
{
    private readonly int _refreshThreshold;
    private readonly IUpdatableItemFactory<TObject, TKey, TItem> _factory;
    private readonly IAsserts _asserts;

    public UpdatableSortedCollectionAdapter(IUpdatableItemFactory<TObject, TKey, TItem> itemFactory, IAsserts asserts,
        int refreshThreshold = 25)
    {
        _refreshThreshold = refreshThreshold;
        _factory = itemFactory;
        _asserts = asserts;
    }

    public void Adapt(
        ISortedChangeSet<TObject, TKey> changes,
        IObservableCollection<TItem> collection)
    {
        ArgumentNullException.ThrowIfNull(changes, nameof(changes));
        ArgumentNullException.ThrowIfNull(collection, nameof(collection));

        switch (changes.SortedItems.SortReason)
        {
            case SortReason.InitialLoad:
            case SortReason.ComparerChanged:
            case SortReason.Reset:
                using (var _ = collection.SuspendNotifications())
                {
                    foreach (var item in collection)
                    {
                        item.Dispose("Data reset");
                    }

                    collection.Load(changes.SortedItems.Select(kv => _factory.Create(kv.Value)));
                }


                break;
            case SortReason.DataChanged:
                // Refreshes are not counted. With the default threshold of 25, a set of 26 adds,
                // removes or updates triggers a reload, while 25 or fewer are applied
                // individually.
                if (changes.Count - changes.Refreshes > _refreshThreshold)
                {
                    using (var _ = collection.SuspendNotifications())
                    {
                        foreach (var item in collection)
                        {
                            item.Dispose("Data changed");
                        }

                        collection.Load(changes.SortedItems.Select(kv => _factory.Create(kv.Value)));
                    }
                }
                else
                {
                    using (var _ = collection.SuspendCount())
                    {
                        DoUpdate(changes, collection);
                    }
                }


                break;
            case SortReason.Reorder:
                using (var _ = collection.SuspendCount())
                {
                    DoUpdate(changes, collection);
                }


                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(changes));
        }

        _asserts.Assert(() => collection.None(item => item.IsDisposed),
            "Container contains disposed elements after the update");
    }

    /// <summary>
    /// Indexes come from the change set and are applied in sequence, so this relies on the list
    /// already matching the source's sorted order; otherwise the wrong item is removed or updated.
    /// Refresh changes have no case here and are ignored.
    /// </summary>
    private void DoUpdate(ISortedChangeSet<TObject, TKey> updates, IObservableCollection<TItem> list)
    {
        foreach (var change in updates)
        {
            switch (change.Reason)
            {
                case ChangeReason.Add:
                    list.Insert(change.CurrentIndex, _factory.Create(change.Current));
                    break;
                case ChangeReason.Remove:
                    // The removed item is disposed before RemoveAt drops it from the list.
                    list[change.CurrentIndex].Dispose("removed");
                    list.RemoveAt(change.CurrentIndex);
                    break;
                case ChangeReason.Moved:
                    list.Move(change.PreviousIndex, change.CurrentIndex);
                    break;
                case ChangeReason.Update:
                    // When an update also changes the item's index, the old item is disposed and
                    // replaced by a new one at the new index instead of being updated in place.
                    if (change.PreviousIndex != change.CurrentIndex)
                    {
                        list[change.PreviousIndex].Dispose("Replace - new index");
                        list.RemoveAt(change.PreviousIndex);
                        list.Insert(change.CurrentIndex, _factory.Create(change.Current));
                    }
                    else
                    {
                        list[change.CurrentIndex].Update(change.Current);
                    }

                    break;
            }
        }
    }
}
