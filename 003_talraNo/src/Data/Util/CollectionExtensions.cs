/*
 * Adds each given item to a collection in order and returns that same collection, so calls can be
 * chained.
 */
namespace _talraNo.Data.Util
{
    internal static class CollectionExtensions
    {
        public static ICollection<T> AddAll<T>(this ICollection<T> collection, params T[] items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }

            return collection;
        }
    }
}
