/*
 * Wraps a Font Awesome icon value as an IDrawableSource; as a record, two instances holding the
 * same icon compare equal.
 */
using FontAwesome6;

namespace _talraNo.Controls
{
    public record IconDrawableSource(EFontAwesomeIcon Icon) : IDrawableSource
    {
    }
}
