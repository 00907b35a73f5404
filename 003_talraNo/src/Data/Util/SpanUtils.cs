/*
 * Compares two strings, each held as two separate spans, as if they were concatenated, without
 * allocating a joined string. GetSpanAtIndex maps a virtual offset to the span it falls in and the
 * local offset there. Each loop step then compares the longest run that stays inside one span on
 * both sides and advances by that run.
 */
namespace _talraNo.Data.Util;

/// <summary>
/// Pairs a span with a start index inside it; as a ref struct it can hold a ReadOnlySpan and lives
/// only on the stack.
/// </summary>
public readonly ref struct SpanSegment(ReadOnlySpan<char> span, int offset)
{
    public readonly ReadOnlySpan<char> Span = span;
    public readonly int Offset = offset;
}

public static class SpanUtils
{
    // Compares two virtual strings formed by concatenating 'first1' and 'second1' and 'first2' and 'second2' without creating an actual concatenated string
    public static int CompareVirtualConcat(
        ReadOnlySpan<char> first1, ReadOnlySpan<char> second1,
        ReadOnlySpan<char> first2, ReadOnlySpan<char> second2,
        StringComparison comparison = StringComparison.Ordinal)
    {
        var lengthVirtual1 = first1.Length + second1.Length;
        var lengthVirtual2 = first2.Length + second2.Length;
        // Only the common length is compared char by char; if all of it matches, the final length
        // comparison decides, so "ab"+"" sorts before "ab"+"c".
        var minLength = Math.Min(lengthVirtual1, lengthVirtual2);
        var offset = 0;

        if (comparison == StringComparison.Ordinal)
            while (offset < minLength)
            {
                var seg1 = GetSpanAtIndex(offset, first1, second1);
                var seg2 = GetSpanAtIndex(offset, first2, second2);

                var s1Len = seg1.Span.Length - seg1.Offset;
                var s2Len = seg2.Span.Length - seg2.Offset;
                // Example: first1="ab", second1="cd", first2="abc", second2="d". At offset 0 the
                // runs are 2 and 3, so 2 chars compare; at offset 2 they are 2 ("cd") and 1 ("c"),
                // so 1 compares; at offset 3 both have 1 left.
                var segmentMinLength = Math.Min(s1Len, s2Len);

                // Keeps the run within the common length, so the slices below never read past the
                // shorter virtual string.
                if (segmentMinLength > minLength - offset)
                    segmentMinLength = minLength - offset;

                var compareSegment =
                    seg1.Span.Slice(seg1.Offset, segmentMinLength)
                        .SequenceCompareTo(seg2.Span.Slice(seg2.Offset, segmentMinLength));

                // SequenceCompareTo on chars gives an ordinal result: negative, zero or positive.
                if (compareSegment != 0) return compareSegment;

                offset += segmentMinLength;
            }
        else if (comparison == StringComparison.OrdinalIgnoreCase)
            while (offset < minLength)
            {
                var seg1 = GetSpanAtIndex(offset, first1, second1);
                var seg2 = GetSpanAtIndex(offset, first2, second2);

                var s1Len = seg1.Span.Length - seg1.Offset;
                var s2Len = seg2.Span.Length - seg2.Offset;
                var segmentMinLength = Math.Min(s1Len, s2Len);

                // same as above
                if (segmentMinLength > minLength - offset)
                    segmentMinLength = minLength - offset;

                for (var i = 0; i < segmentMinLength; i++)
                {
                    // Both chars are upper-cased with invariant rules so case differences compare
                    // equal; the raw difference of the code units is returned, not only its sign.
                    var c1 = char.ToUpperInvariant(seg1.Span[seg1.Offset + i]);
                    var c2 = char.ToUpperInvariant(seg2.Span[seg2.Offset + i]);

                    var diff = c1 - c2;
                    if (diff != 0) return diff;
                }

                offset += segmentMinLength;
            }
        else throw new NotSupportedException("Only Ordinal and OrdinalIgnoreCase comparisons are supported.");

        return lengthVirtual1.CompareTo(lengthVirtual2);
    }

    private static SpanSegment GetSpanAtIndex(int index, ReadOnlySpan<char> first, ReadOnlySpan<char> second)
    {
        // Indexes below first's length fall in first; the rest index into second, shifted by
        // first's length, so index 3 with first "ab" gives second at offset 1.
        if (index < first.Length)
            return new SpanSegment(first, index);
        return new SpanSegment(second, index - first.Length);
    }
}
