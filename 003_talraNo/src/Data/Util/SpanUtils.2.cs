using System;

namespace _talraNo.Data.Util;

public static class SpanUtils
{
    /// <summary>
    /// Compares a span of characters with a virtual concatenation of two other spans of characters
    /// </summary>
    public static int CompareVirtualConcat(
        ReadOnlySpan<char> first1, ReadOnlySpan<char> second1,
        ReadOnlySpan<char> first2, ReadOnlySpan<char> second2,
        StringComparison comparison = StringComparison.Ordinal)
    {
        // The pairs are never concatenated; each side is read as first followed by second without
        // allocating.
        int totalLength1 = first1.Length + second1.Length;
        int totalLength2 = first2.Length + second2.Length;
        int minLength = Math.Min(totalLength1, totalLength2);

        int index = 0;
        if (comparison == StringComparison.Ordinal)
        {
            while (index < minLength)
            {
                SpanSegment seg1 = GetSpanAtIndex(index, first1, second1);
                SpanSegment seg2 = GetSpanAtIndex(index, first2, second2);

                // Characters left in the current piece on each side; the shorter run ends the
                // chunk, so a chunk never spans a boundary between first and second.
                int len1 = seg1.Span.Length - seg1.Offset;
                int len2 = seg2.Span.Length - seg2.Offset;
                int compareLength = Math.Min(len1, len2);

                /* ensure we don't compare past the total length */
                if (compareLength > minLength - index)
                {
                    compareLength = minLength - index;
                }

                int cmp = seg1.Span.Slice(seg1.Offset, compareLength).SequenceCompareTo(seg2.Span.Slice(seg2.Offset, compareLength));
                if (cmp != 0)
                    return cmp;

                // Moving by whole chunks means each loop compares one contiguous run; for example
                // lengths 3+2 against 4+1 give chunks of 3, 1 and 1.
                index += compareLength;
            }
        }
        else if (comparison == StringComparison.OrdinalIgnoreCase)
        {
            while (index < minLength)
            {
                SpanSegment seg1 = GetSpanAtIndex(index, first1, second1);
                SpanSegment seg2 = GetSpanAtIndex(index, first2, second2);

                int len1 = seg1.Span.Length - seg1.Offset;
                int len2 = seg2.Span.Length - seg2.Offset;
                int compareLength = Math.Min(len1, len2);

                /* ensure we don't compare past the total length */
                if (compareLength > minLength - index)
                {
                    compareLength = minLength - index;
                }

                for (int i = 0; i < compareLength; i++)
                {
                    // Characters are compared one at a time after invariant upper-casing, so the
                    // result is the code difference, not just -1, 0 or 1.
                    int cmp = char.ToUpperInvariant(seg1.Span[seg1.Offset + i])
                        - char.ToUpperInvariant(seg2.Span[seg2.Offset + i]);
                    if (cmp != 0)
                        return cmp;
                }

                index += compareLength;
            }
        }
        else
        {
            throw new NotSupportedException("Only Ordinal and OrdinalIgnoreCase comparisons are supported.");
        }

        // With equal common prefixes the shorter total sorts first, as in string ordering; for
        // example "ab" comes before "abc".
        return totalLength1.CompareTo(totalLength2);
    }

    private static SpanSegment GetSpanAtIndex(int index, ReadOnlySpan<char> first, ReadOnlySpan<char> second)
    {
        // An index equal to first.Length moves to the start of second, so an empty first always
        // reads from second.
        if (index < first.Length)
            return new SpanSegment(first, index);
        else
            return new SpanSegment(second, index - first.Length);
    }
}
