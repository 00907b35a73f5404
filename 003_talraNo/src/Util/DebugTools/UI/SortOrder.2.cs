namespace _talraNo.Util.DebugTools.UI
{
    /// <summary>
    /// Ascending is the first member and so the default.
    /// </summary>
    public enum SortOrder
    {
        Ascending,
        Descending
    }
}
