/*
 * Keeps a bindable collection in step with a sorted keyed change set while reusing and disposing
 * its items. Items implement the self-typed setter interface, so an in-place update copies values
 * into the instance already shown instead of swapping it. Adapt picks the strategy from the sort
 * reason: a full reload for initial load, comparer change and reset; for data changes, a reload or
 * an index-based patch depending on a threshold; and an index-based patch for reorders. DoUpdate
 * applies each change at the indexes the change set reports, so the collection must already mirror
 * the sorted order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicData;
using DynamicData.Binding;

#nullable enable
namespace _talraNo.Data.Util.DynamicDataExt;

/// <summary>
/// The self-referencing constraint means a model type only accepts updates from instances of its
/// own type, matched by Key.
/// </summary>
public interface IBindingModelPropertySetter<in TModel, out TKey>
    where TModel : IBindingModelPropertySetter<TModel, TKey>
{
    TKey Key { get; }

    /// <summary>
    ///     Update mutable properties from item. Key must be an immutable identifier.
    /// </summary>
    void UpdateValue(TModel item);
}

public class UpdatableSortedObservableCollectionAdaptor<TObject, TKey> : ISortedObservableCollectionAdaptor<TObject, TKey>
    where TObject : IBindingModelPropertySetter<TObject, TKey>, IDisposable
{
    private readonly int _refreshThreshold;

    /// <summary>
    /// refreshThreshold caps how many non-refresh changes are patched one by one; above it the
    /// whole list is reloaded.
    /// </summary>
    public UpdatableSortedObservableCollectionAdaptor(int refreshThreshold = 25)
    {
        _refreshThreshold = refreshThreshold;
    }

    public void Adapt(ISortedChangeSet<TObject, TKey> changes, IObservableCollection<TObject> collection)
    {
        ArgumentNullException.ThrowIfNull(changes);
        ArgumentNullException.ThrowIfNull(collection);

        switch (changes.SortedItems.SortReason)
        {
            case SortReason.InitialLoad:
            case SortReason.ComparerChanged:
            case SortReason.Reset: //rebuild
                using (collection.SuspendNotifications())
                {
                    collection.Load(changes.SortedItems.Select(kv => kv.Value));
                }

                break;
            case SortReason.DataChanged:
                // Refreshes are left out of the count. With the default 25, a set of 30 changes of
                // which 2 are refreshes gives 28, which is over 25, so the list is reloaded; a set
                // of 20 changes would be patched.
                if (changes.Count - changes.Refreshes > _refreshThreshold)
                {
                    // Old items that the new set no longer holds are disposed before Load replaces
                    // them, since the list no longer holds them afterwards.
                    using (collection.SuspendNotifications())
                    {
                        // dispose dropped elements before
                        var retained = new HashSet<TObject>(changes.SortedItems.Select(kv => kv.Value));
                        foreach (TObject item in collection)
                        {
                            if (!retained.Contains(item))
                                item.Dispose();
                        }

                        collection.Load(changes.SortedItems.Select(kv => kv.Value));
                    }
                }
                else
                {
                    // Patching keeps per-item notifications but holds back Count notifications
                    // until the batch ends.
                    using (collection.SuspendCount())
                    {
                        DoUpdate(changes, collection);
                    }
                }

                break;
            case SortReason.Reorder:
                using (collection.SuspendCount())
                {
                    DoUpdate(changes, collection);
                }

                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(changes));
        }
    }

    private static void DoUpdate(ISortedChangeSet<TObject, TKey> updates, IObservableCollection<TObject> list)
    {
        // Refresh and any other reason fall through the switch and leave the list unchanged.
        foreach (Change<TObject, TKey> update in updates)
            switch (update.Reason)
            {
                case ChangeReason.Add:
                    list.Insert(update.CurrentIndex, update.Current);
                    break;
                case ChangeReason.Remove:
                    list[update.CurrentIndex].Dispose();
                    list.RemoveAt(update.CurrentIndex);
                    break;
                case ChangeReason.Moved:
                    list.Move(update.PreviousIndex, update.CurrentIndex);
                    break;
                case ChangeReason.Update:
                    if (update.PreviousIndex != update.CurrentIndex)
                    {
                        // When the sort position moves, the old instance is disposed and the
                        // incoming one is inserted at its new index.
                        list[update.PreviousIndex].Dispose();
                        list.RemoveAt(update.PreviousIndex);
                        list.Insert(update.CurrentIndex, update.Current);
                    }
                    else
                    {
                        // In place, the existing instance takes the new values and stays bound,
                        // and the incoming copy stays with the cache that still holds it.
                        list[update.CurrentIndex].UpdateValue(update.Current);
                    }

                    break;
            }
    }
}
