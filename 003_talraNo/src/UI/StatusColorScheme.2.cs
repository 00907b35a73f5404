namespace _talraNo.UI
{
    /// <summary>
    /// Modern is the first member and so the default.
    /// </summary>
    public enum StatusColorScheme
    {
        Modern,
        Classic,
        Dark
    }
}
