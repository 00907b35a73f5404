/*
 * Combines enum values into an int bit mask and tests its bits, converting each value with ToInt.
 */
namespace _talraNo.Data.Util;

public static class EnumExtensions
{
    public static int BitwiseOr<T>(params T[] list) where T: Enum
    {
        return list.AsEnumerable().BitwiseOr();
    }

    public static int BitwiseOr<T>(this IEnumerable<T> list) where T: Enum
    {
        return list.Aggregate<T, int>(0, (res, val) => res | val.ToInt());
    }

    public static bool IsSet<T>(this int mask, T flag) where T: Enum
    {
        // True if any bit of flag is present in mask; a zero flag always gives false.
        return (mask & flag.ToInt()) != 0;
    }

    public static bool IsSet<T>(this T mask, T flag) where T: Enum
    {
        return (mask.ToInt() & flag.ToInt()) != 0;
    }

    public static int ToInt<T>(this T val) where T: Enum
    {
        // ChangeType to the enum's own type returns the boxed enum, and the unbox to int succeeds
        // only for int-backed enums.
        return (int)Convert.ChangeType(val, typeof(T));
    }
}
