/*
 * Columns by which the debug object list can be sorted.
 */
namespace _talraNo.Util.DebugTools.UI
{
    public enum SortByColumn
    {
        Tag,
        Created,
        Active,
        Disposed,
        Alive,
        Uncollected,
    }
}
