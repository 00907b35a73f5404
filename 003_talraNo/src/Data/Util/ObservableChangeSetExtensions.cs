/*
 * Binds a DynamicData change-set stream to an observable collection, sorting only when a comparer
 * is given.
 */
using DynamicData.Binding;
using System.Collections;

namespace _talraNo.Data.Util;

public static class ObservableChangeSetExtensions
{
    public static IObservable<IChangeSet<TObject, TKey>> BindWithOptionalSort<TObject, TKey>(
        this IObservable<IChangeSet<TObject, TKey>> source,
        IObservableCollection<TObject> readOnlyObservableCollection,
        bool useReplaceForUpdates,
        IComparer<TObject>? comparer)
        where TObject : notnull
        where TKey : notnull {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        // Without a comparer, items appear in the order the change sets deliver them.
        if (comparer is null)
            return source.Bind(readOnlyObservableCollection,
                new BindingOptions { UseReplaceForUpdates = useReplaceForUpdates });
        // With a comparer, SortAndBind keeps the collection ordered, and updates are applied as
        // replacements when useReplaceForUpdates is true.
        return source.SortAndBind(readOnlyObservableCollection, comparer,
            new SortAndBindOptions { UseReplaceForUpdates = useReplaceForUpdates });
    }
}
