using System.Collections.ObjectModel;

namespace _talraNo.Data.Util;

public static class ObservableCollectionExt
{
    /// <summary>
    /// Changes the collection in place to hold newItems, using default equality: missing items are
    /// appended, then stale ones are removed.
    /// </summary>
    public static void Adapt<T>(this ObservableCollection<T> collection, IEnumerable<T> newItems) {
        // Stale items are listed before the adds, so newly added items are never removed.
        var oldItems = collection.Except(newItems).ToList();
        foreach (var newItem in newItems.Except(collection)) collection.Add(newItem);
        foreach (var oldItem in oldItems) collection.Remove(oldItem);
    }
}
