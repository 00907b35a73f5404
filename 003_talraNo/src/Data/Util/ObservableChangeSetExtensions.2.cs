using System;
using System.Collections.Generic;
using DynamicData;
using DynamicData.Binding;

namespace _talraNo.Data.Util;

public static class ObservableChangeSetExtensions
{
    /// <summary>
    /// Binds and sorts TObject collection using the provided readOnlyObservableCollection and comparer.
    /// </summary>
    public static IObservable<IChangeSet<TObject, TKey>>? BindWithOptionalSort<TObject, TKey>(
        this IObservable<IChangeSet<TObject, TKey>>? source, IObservableCollection<TObject> readOnlyObservableCollection,
        bool useReplaceForUpdates, IComparer<TObject>? comparer) where TKey : notnull
    {
        // A null source throws here even though the signature accepts null.
        ArgumentNullException.ThrowIfNull(source);
        // With no comparer, items keep the source order; with one, SortAndBind keeps the target
        // collection sorted as changes arrive. UseReplaceForUpdates is passed through either way.
        return comparer is null
            ? source.Bind(readOnlyObservableCollection, new BindingOptions { UseReplaceForUpdates = useReplaceForUpdates })
            : source.SortAndBind(readOnlyObservableCollection, comparer, new SortAndBindOptions { UseReplaceForUpdates = useReplaceForUpdates });
    }
}
