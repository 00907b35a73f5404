using System.Collections.Generic;
using System.Collections.Immutable;

namespace _talraNo.Data.Util;

public static class DictionaryExt
{
    public static void AddOrReplace<TKey,TVal>(this IDictionary<TKey, TVal> dic, TKey key, TVal val)
    {
        // On a duplicate key the old entry is removed and re-added, so the new value wins.
        if (!dic.TryAdd(key, val))
        {
            dic.Remove(key);
            dic.Add(key, val);
        }
    }

    public static ImmutableDictionary<TKey, TVal> AddOrReplace<TKey, TVal>(this ImmutableDictionary<TKey, TVal> dic, TKey key, TVal val)
    {
        if (!dic.ContainsKey(key))
        {
            return dic.Add(key, val);
        }

        // The builder applies remove and add, then produces a single new dictionary.
        ImmutableDictionary<TKey, TVal>.Builder b = dic.ToBuilder();
        b.Remove(key);
        b.Add(key, val);
        return b.ToImmutableDictionary();
    }
}
