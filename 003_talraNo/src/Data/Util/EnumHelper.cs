/*
 * Throws InvalidEnumArgumentException unless the value is a declared member, so combined flag
 * values that are not declared count as out of range.
 */
using System.ComponentModel;

namespace _talraNo.Data.Util;

public static class EnumHelper
{
    public static void ThrowIfOutOfRange<T>(T value)where T : Enum
    {
        if (Enum.IsDefined(typeof(T), value)) return;
        throw new InvalidEnumArgumentException(nameof(value), (int)(object)value, typeof(T));
    }
}
