using System;

namespace _talraNo.Data.Util;

/// <summary>
/// A ref struct, so it can hold a span; Offset is the position inside Span where reading continues.
/// </summary>
public readonly ref struct SpanSegment
{
    public readonly ReadOnlySpan<char> Span;
    public readonly int Offset;

    public SpanSegment(ReadOnlySpan<char> span, int offset)
    {
        Span = span;
        Offset = offset;
    }
}
