/*
 * Inserts or overwrites a dictionary entry: in place for mutable dictionaries, and by returning a
 * new instance for immutable ones.
 */
using System.Collections.Immutable;

namespace _talraNo.Data.Util;

public static class DictionaryExt
{
    public static void AddOrReplace<TKey, TVal>(this IDictionary<TKey, TVal> dic, TKey key, TVal val)
    {
        if (!dic.TryAdd(key, val))
        {
            dic.Remove(key);
            dic.Add(key, val);
        }
    }
    
    /// <summary>
    /// The input is never modified, so callers must keep the returned dictionary.
    /// </summary>
    public static ImmutableDictionary<TKey, TVal> AddOrReplace<TKey, TVal>(this ImmutableDictionary<TKey, TVal> dic, TKey key, TVal val)
    {
        if (!dic.ContainsKey(key))
        {
            return dic.Add(key, val);
        }

        ImmutableDictionary<TKey, TVal>.Builder b = dic.ToBuilder();
        b.Remove(key);
        b.Add(key, val);
        return b.ToImmutableDictionary();
    }
}
