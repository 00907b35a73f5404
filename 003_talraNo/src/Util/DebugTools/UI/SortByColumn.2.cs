namespace _talraNo.Util.DebugTools.UI
{
    /// <summary>
    /// Columns the debug list can be sorted by.
    /// </summary>
    public enum SortByColumn
    {
        Tag,
        Created,
        Active,
        Disposed,
        Alive,
        Uncollected
    }
}
