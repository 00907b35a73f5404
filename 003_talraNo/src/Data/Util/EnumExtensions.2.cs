/*
 * Combines and tests enum flags as int masks. An empty list ORs to 0.
 */
using System.Linq;

namespace _talraNo.Data.Util;

public static class EnumExtensions
{
    public static int BitwiseOr<T>(params T[] list) where T : System.Enum
    {
       return list.Aggregate(0, (res, val) => res | val.ToInt());
    }

    public static bool IsSet<T>(this int mask, T flag) where T : System.Enum
    {
        return (mask & flag.ToInt()) != 0;
    }

    public static bool IsSet<T>(this T mask, T flag) where T : System.Enum
    {
        return (mask.ToInt() & flag.ToInt()) != 0;
    }

    public static int ToInt<T>(this T val) where T : System.Enum
    {
        // Unboxing to int only succeeds for int-based enums; other underlying types throw
        // InvalidCastException.
        return (int) (object) val;
    }
}
