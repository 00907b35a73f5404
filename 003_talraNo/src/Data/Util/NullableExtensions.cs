/*
 * Extensions that unwrap nullable references or values and throw ArgumentNullException on null.
 * The parameter name in the exception is always "value".
 */
namespace _talraNo.Data.Util;

public static class NullableExtensions
{
    public static T ThrowIfNull<T>(this T? value) where T: class
    {
        return value ?? throw new ArgumentNullException(nameof(value));
    }

    public static T GetValueOrThrow<T>(this T? value) where T: struct
    {
        return value ?? throw new ArgumentNullException(nameof(value));
    }
}
