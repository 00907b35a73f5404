/*
 * Turns a keyed cache into a per-key value stream: each subscriber first gets the item now stored
 * under the key, then a new value on every change to that key, with a removal mapped to an empty
 * result.
 */
using System;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Kernel;

#nullable enable
namespace _talraNo.Data.Util.DynamicDataExt;

public static class ChangeSetExt
{
    public static IObservable<Optional<TObj>> WatchOptional<TObj, TKey>(this IObservableCache<TObj, TKey> cache, TKey key)
        where TObj : notnull
    {
        // Defer runs the lookup at subscribe time, so a late subscriber starts from the current
        // value rather than the one present when the method was called.
        return Observable.Defer(() =>
            cache.Preview()
                .Watch(key)
                .Select(change =>
                    change.Reason == ChangeReason.Remove ? Optional.None<TObj>() : Optional.Some(change.Current)
                )
                .StartWith(cache.Lookup(key))
        );
    }

    public static IObservable<TObj?> WatchNullable<TObj, TKey>(this IObservableCache<TObj, TKey> cache, TKey key)
    {
        return Observable.Defer(() => cache.Preview()
            .Watch(key)
            .Select(change => change.Reason == ChangeReason.Remove ? default(TObj) : change.Current)
            .StartWith(cache.Lookup(key).ValueOrDefault())
        );
    }
}
