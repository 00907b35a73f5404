/*
 * Wraps an ImmutableList behind IReadOnlyList and compares by content. Two instances are equal
 * when they share the same inner list or hold equal elements in the same order.
 * ReadOnlyListComparer applies the same rule and also handles nulls. The ToReadOnlyList extensions
 * build instances and reuse the source when it already is a ReadOnlyList.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace _talraNo.Data.Util;

[DebuggerDisplay("Count = {Count}")]
public class ReadOnlyList<T>(ImmutableList<T> items) : IReadOnlyList<T>
{
    public static readonly ReadOnlyList<T> Empty = new(ImmutableList<T>.Empty);

    public static readonly ReadOnlyListComparer<T> Comparer = new();

    private readonly ImmutableList<T> _items = items;

    public T this[int index] => _items[index];

    public int Count => _items.Count;

    public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();

    public static ReadOnlyList<T> Create(T t) => new(ImmutableList.Create(t));

    public static ReadOnlyList<T> Create(params T[] items) => new(
        ImmutableList.Create(items)
    );

    /// <summary>
    /// Any object that is not a ReadOnlyList&lt;T&gt;, null included, compares unequal.
    /// </summary>
    public override bool Equals(object? obj)
    {
        var arr = obj as ReadOnlyList<T>;
        return arr is not null && (
            arr._items.Equals(_items) ||
            arr._items.SequenceEqual(_items)
        );
    }

    public override int GetHashCode()
    {
        return _items.GetHashCode();
    }

    /// <summary>
    /// Returns the inner ImmutableList itself, whose IList mutating methods throw
    /// NotSupportedException.
    /// </summary>
    public IList<T> AsIList()
    {
        return _items;
    }

    public ImmutableList<T> AsImmutableList()
    {
        return _items;
    }

    public override string ToString()
    {
        // Each item is printed, with null shown as "null". The items are joined by JoinToString
        // with its default separator and placed inside square brackets.
        return "[ " + this.JoinToString(x => x?.ToString() ?? "null") + " ]";
    }
}

public class ReadOnlyListComparer<T> : IEqualityComparer<ReadOnlyList<T>>
{
    /// <summary>
    /// Two nulls are equal and a single null is not. Otherwise equality falls back to comparing the
    /// elements in order.
    /// </summary>
    public bool Equals(ReadOnlyList<T>? x, ReadOnlyList<T>? y)
    {
        if (x == null && y == null)
        {
            return true;
        }
        else if (x == null && y != null)
        {
            return false;
        }
        else if (x != null && y == null)
        {
            return false;
        }
        else
        {
            return x!.Equals(y) || x.SequenceEqual(y!);
        }
    }

    public int GetHashCode([DisallowNull] ReadOnlyList<T> obj)
    {
        return obj.GetHashCode();
    }
}

public static class ReadOnlyList
{
    public static ReadOnlyList<T> ToReadOnlyList<T>(this IEnumerable<T> enumerable)
    {
        // Returning the same instance avoids copying a list that is already immutable.
        var roList = enumerable as ReadOnlyList<T>;
        if (roList is not null)
        {
            return roList;
        }
        return new ReadOnlyList<T>(enumerable.ToImmutableList());
    }

    public static ReadOnlyList<T> ToReadOnlyList<T>(this ImmutableList<T> immutableList)
    {
        return new ReadOnlyList<T>(immutableList);
    }
}
