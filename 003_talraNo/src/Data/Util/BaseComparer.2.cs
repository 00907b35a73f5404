/*
 * Orders null before any non-null value and two nulls as equal, and passes only non-null pairs to
 * CompareNotNull.
 */
namespace _talraNo.Data.Util;

public abstract class BaseComparer<T> : IComparer<T>
{
    public int Compare(T? x, T? y)
    {
        if (x == null && y == null)
        {
            return 0;
        }

        if (x == null)
        {
            // For example, Compare(null, a) returns -1 and Compare(a, null) returns 1.
            return -1;
        }

        if (y == null)
        {
            return 1;
        }

        return CompareNotNull(x, y);
    }

    protected abstract int CompareNotNull(T x, T y);
}
