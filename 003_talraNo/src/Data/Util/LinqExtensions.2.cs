/*
 * Small LINQ helpers: null filtering, sums that give null instead of zero when there is nothing to
 * add, negated Any checks, count checks on read-only collections, string joining that skips empty
 * entries, and disposal of every item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace _talraNo.Data.Util;

public static class LinqExtensions
{
    public const string JOIN_STR_SEPARATOR = ", ";

    /// <summary>
    /// Nulls are removed before the cast, so Cast only ever sees non-null values.
    /// </summary>
    public static IEnumerable<OutT> SelectNotNull<T, OutT>(this IEnumerable<T> stream, Func<T, OutT> selector) =>
        stream
            .Select(selector)
            .Where(item => item is not null)
            .Cast<OutT>();

    /// <summary>
    /// Returns null when the sequence is empty or every selected value is null. Otherwise Sum skips
    /// the nulls, so [null, 2, 3] gives 5 and [null, null] gives null. The selector runs on each
    /// item twice.
    /// </summary>
    public static int? SumOrNull<TSource>(this IEnumerable<TSource> _this, Func<TSource, int?> selector)
    {
        if (_this.IsNoneOrNullValues(selector))
        {
            return null;
        }
        return _this.Sum(selector);
    }
    public static long? SumOrNull<TSource>(this IEnumerable<TSource> _this, Func<TSource, long?> selector)
    {
        if (_this.IsNoneOrNullValues(selector))
        {
            return null;
        }
        return _this.Sum(selector);
    }

    public static bool None<T>(this IEnumerable<T> _this, Func<T, bool> selector) =>
        !_this.Any(selector);

    public static bool None<T>(this IEnumerable<T> _this) =>
        !_this.Any();

    public static bool IsNoneOrNullValues<T, K>(this IEnumerable<T> _this, Func<T, K> selector)
    {
        if (_this.None())
        {
            return true;
        }

        return _this
            .Select(selector)
            .All(k => k == null);
    }

    public static bool IsEmpty<T>(this IReadOnlyCollection<T> _this) =>
        _this.Count == 0;

    public static bool IsNotEmpty<T>(this IReadOnlyCollection<T> _this) =>
        _this.Count > 0;

    /// <summary>
    /// Strings for which IsNotEmpty is false are dropped before joining, so they leave no extra
    /// separator behind.
    /// </summary>
    public static string JoinToString<T>(this IEnumerable<T> _this, Func<T, string> toStringFunc, string separator = JOIN_STR_SEPARATOR)
    {
        var filtered = _this
            .Select(s => toStringFunc(s))
            .Where(s => s.IsNotEmpty());

        return string.Join(separator, filtered);
    }


    public static string JoinToString(this IEnumerable<string> _this, string separator = JOIN_STR_SEPARATOR)
    {
        return string.Join(
            separator,
            _this.Where(s => s.IsNotEmpty())
        );
    }

    /// <summary>
    /// If an item's Dispose throws, the exception ends the loop and later items are not disposed.
    /// </summary>
    public static void DisposeAll<TItem>(this IEnumerable<TItem> _this) where TItem : IDisposable
    {
        foreach (var item in _this)
        {
            item.Dispose();
        }
    }

    /// <summary>
    /// Count() walks the whole sequence unless it is a collection, so a long lazy sequence is
    /// enumerated in full.
    /// </summary>
    public static bool ContainsSingleElement<T>(this IEnumerable<T> _this)
    {
        return _this.Count() == 1;
    }
}
