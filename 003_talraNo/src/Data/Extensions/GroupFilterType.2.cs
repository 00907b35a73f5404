namespace _talraNo.Data.Extensions
{
    /// <summary>
    /// Group is the kind that refers to one specific group.
    /// </summary>
    public enum GroupFilterType
    {
        All,
        Favorites,
        Group
    }
}
