/*
 * Inserts a key or, when present, removes it and re-adds it with the new value.
 */
using System.Collections.Generic;

namespace _talraNo.Data.Util;

public static class DictionaryExt
{
    public static void AddOrReplace<TKey,TVal>(this IDictionary<TKey, TVal> dic, TKey key, TVal val)
    {
        if (!dic.TryAdd(key, val))
        {
            dic.Remove(key);
            dic.Add(key, val);
        }
    }
}
