namespace _talraNo.Data.Extensions.Enums
{
    /// <summary>
    /// Number order is the first member and so the default.
    /// </summary>
    public enum ItemSortOrder
    {
        NumberAscending, 
        NameAscending
    }
}
