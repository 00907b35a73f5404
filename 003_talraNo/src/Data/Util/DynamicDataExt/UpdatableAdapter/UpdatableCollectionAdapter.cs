/*
 * Mirrors an unsorted keyed change stream into an observable collection of disposable view items.
 * Every change set first updates a private key-to-object cache. Then either the whole collection
 * is rebuilt from that cache, or the individual adds, removes and updates are applied to the
 * matching items.
 */
using DynamicData;
using DynamicData.Binding;

namespace _talraNo.Data.Util.DynamicDataExt.UpdatableAdapter;

public class UpdatableCollectionAdapter<TObject, TKey, TItem>
    : IUpdatableCollectionAdapter<TObject, TKey, TItem> where TItem : IUpdatableItem<TObject, TKey>
{
    private readonly int _refreshThreshold;
    private readonly Dictionary<TKey, TObject> _cache = new();
    private readonly IUpdatableItemFactory<TObject, TKey, TItem> _factory;
    /// <summary>
    /// False until the first Adapt call, which always takes the full reload path.
    /// </summary>
    private bool _loaded;

    public UpdatableCollectionAdapter(IUpdatableItemFactory<TObject, TKey, TItem> factory, int refreshThreshold = 25)
    {
        _factory = factory;
        _refreshThreshold = refreshThreshold;
    }

    public void Adapt(
        IChangeSet<TObject, TKey> changes,
        IObservableCollection<TItem> collection)
    {
        ArgumentNullException.ThrowIfNull(changes, nameof(changes));
        ArgumentNullException.ThrowIfNull(collection, nameof(collection));

        // The cache is updated before a path is chosen, so a reload always sees the state after
        // this change set.
        foreach (var change in changes)
        {
            switch (change.Reason)
            {
                case ChangeReason.Add:
                case ChangeReason.Update:
                    _cache[change.Key] = change.Current;
                    break;
                case ChangeReason.Remove:
                    _cache.Remove(change.Key);
                    break;
            }
        }


        // update UI
        var notifier = changes.Count - changes.Refreshes > _refreshThreshold || !_loaded
            ? collection.SuspendNotifications()
            : collection.SuspendCount();
        try
        {
            // Refreshes are excluded from the count. With the default threshold of 25, a set of 30
            // changes that includes 4 refreshes counts as 26 and triggers a reload, while 30
            // refreshes alone do not.
            if (changes.Count - changes.Refreshes > _refreshThreshold || !_loaded)
            {
                _loaded = true;
                // Old items are disposed before Load replaces them. The new items come in the
                // cache's enumeration order, not in any sort order.
                foreach (var item in collection)
                {
                    item.Dispose("ReLoad collection");
                }

                collection.Load(
                    _cache.Select(x => x.Value).Select(_factory.Create));
            }
            else
            {
                DoUpdate(changes, collection);
            }
        }
        finally
        {
            notifier?.Dispose();
        }
    }

    private void DoUpdate(IChangeSet<TObject, TKey> changes, IObservableCollection<TItem> list)
    {
        if (changes is IList<Change<TObject, TKey>> changeList)
        {
            // Changes are grouped by the numeric value of their reason. OrderBy is stable, so
            // changes with the same reason keep their relative order.
            foreach (var change in changeList.OrderBy(x => x.Reason))
            {
                Body(change);
            }
        }
        else
        {
            foreach (var change in changes)
            {
                Body(change);
            }
        }

        // Refresh and Moved reasons are ignored. Removes and updates find the item by a linear key
        // search and do nothing when the key is not in the list.
        void Body(Change<TObject, TKey> change)
        {
            switch (change.Reason)
            {
                case ChangeReason.Add:
                    // New items are appended at the end of the list.
                    list.Add(_factory.Create(change.Current));
                    break;

                case ChangeReason.Remove:
                {
                    var itemsForRemove = list.FirstOrDefault(x => x.Key.Equals(change.Key));
                    if (itemsForRemove is not null)
                    {
                        itemsForRemove.Dispose("removed");
                        list.Remove(itemsForRemove);
                    }
                }
                    break;

                case ChangeReason.Update:
                {
                    var itemsToUpdate = list.FirstOrDefault(x => x.Key.Equals(change.Key));
                    if (itemsToUpdate is not null)
                    {
                        itemsToUpdate.Update(change.Current);
                    }
                }
                    break;
            }
        }
    }
}
