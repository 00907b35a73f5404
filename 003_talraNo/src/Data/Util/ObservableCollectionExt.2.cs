/*
 * Makes the collection hold the items of newItems by adding and removing only what differs. New
 * items are appended in place, so [a, b] adapted to [b, c] becomes [b, c]. [a, b] adapted to [b,
 * a] stays unchanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace _talraNo.Data.Util;

public static class ObservableCollectionExt
{
    public static void Adapt<T>(this ObservableCollection<T> collection, IEnumerable<T> newItems)
    {
        var current = collection.Except(newItems).ToList();
        foreach (var added in newItems.Except(collection))
        {
            collection.Add(added);
        }

        foreach (var removed in current)
        {
            collection.Remove(removed);
        }
    }
}
