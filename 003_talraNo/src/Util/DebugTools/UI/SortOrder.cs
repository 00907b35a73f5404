/*
 * Sort direction for debug views; Ascending is the zero default.
 */
namespace _talraNo.Util.DebugTools.UI
{
    public enum SortOrder
    {
        Ascending,
        Descending,
    }
}
