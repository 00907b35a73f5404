/*
 * LINQ helpers for filtering out nulls, summing with a null result for empty or all-null input,
 * emptiness tests, and joining strings while skipping items that fail IsNotEmpty. Most are thin
 * wrappers over Enumerable calls, so they keep LINQ's lazy evaluation and exceptions.
 */
namespace _talraNo.Data.Util;

public static class LinqExtensions
{
    public const string JOIN_STR_SEPARATOR = ", ";

    public static IEnumerable<OutT> SelectNotNull<T, OutT>(this IEnumerable<T> stream,
        Func<T, OutT> selector) {
        // The selector runs once per item, and null results are dropped before the cast.
        return stream.Select(selector).Where(item => item != null).Cast<OutT>();
    }

    public static int? SumOrNull<TSource>(this IEnumerable<TSource> _this, Func<TSource, int?> selector) {
        // Sum over nullable values skips nulls, so the result is null only when there are no items
        // or every selected value is null. For example, {null, 3, null} gives 3 and {null, null}
        // gives null. Enumerable.Sum runs checked and throws OverflowException on overflow.
        if (_this.IsNoneOrNullValues(selector))
            return null;

        return _this.Sum(selector);
    }

    public static long? SumOrNull<TSource>(this IEnumerable<TSource> _this, Func<TSource, long?> selector) {
        if (_this.IsNoneOrNullValues(selector))
            return null;

        return _this.Sum(selector);
    }

    public static bool None<T>(this IEnumerable<T> _this, Func<T, bool> selector) {
        return !_this.Any(selector);
    }

    public static bool None<T>(this IEnumerable<T> _this) {
        return !_this.Any();
    }

    public static bool IsNoneOrNullValues<T, K>(this IEnumerable<T> _this, Func<T, K> selector) {
        // This can enumerate the source twice, once for the emptiness check and once for the null
        // check.
        return _this.None() || _this.Select(selector).All(k => k == null);
    }

    public static bool IsEmpty<T>(this IReadOnlyCollection<T> _this) {
        return _this.Count == 0;
    }

    public static bool IsNotEmpty<T>(this IReadOnlyCollection<T> _this) {
        return _this.Count > 0;
    }

    public static string JoinToString<T>(this IEnumerable<T> _this, Func<T, string> toStringFunc,
        string separator = JOIN_STR_SEPARATOR) {
        // Strings that fail IsNotEmpty are removed before joining, so they add no separator.
        var joinedStr = string.Join(separator,
            _this.Select(s => toStringFunc(s)).Where(s => s.IsNotEmpty()));
        return joinedStr;
    }

    public static string JoinToString(this IEnumerable<string> _this,
        string separator = JOIN_STR_SEPARATOR) {
        var joinedStr = string.Join(separator, _this.Where(s => s.IsNotEmpty()));
        return joinedStr;
    }

    public static void DisposeAll<TItem>(this IEnumerable<TItem> _this) where TItem : IDisposable {
        foreach (var disposable in _this) disposable.Dispose();
    }

    public static bool ContainsSingleElement<T>(this IReadOnlyCollection<T> _this) {
        return _this.Count == 1;
    }
}
