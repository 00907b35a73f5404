/*
 * Null-safe comparer base: two nulls compare equal and null sorts before any non-null value, so
 * CompareNotNull only receives non-null arguments.
 */
using System.Collections.Generic;

namespace _talraNo.Data.Util
{
    public abstract class BaseComparer<T> : IComparer<T>
    {
        protected abstract int CompareNotNull(T x, T y);

        public int Compare(T x, T y)
        {
            if (x == null && y == null) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            return CompareNotNull(x, y);
        }
    }
}
