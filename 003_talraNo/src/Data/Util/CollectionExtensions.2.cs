namespace _talraNo.Data.Util
{
    internal static class CollectionExtensions
    {
        /// <summary>
        /// Adds the items in order and returns the same collection so calls can be chained.
        /// </summary>
        public static ICollection<T> AddAll<T>(this ICollection<T> collection, params T[] items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
            return collection;
        }
    }
}
