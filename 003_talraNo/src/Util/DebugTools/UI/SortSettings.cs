namespace _talraNo.Util.DebugTools.UI
{
    /// <param name="SortBy">Column to sort by.</param>
    public record struct SortSettings(SortByColumn SortBy, SortOrder Order);
}
