namespace _talraNo.Data.Extensions.Enums
{
    /// <summary>
    /// Pairs of scope and density for hierarchy item styles.
    /// </summary>
    public enum TeamHierarchyItemStyleType
    {
        AllDefault,
        AllCompact,
        QueueDefault,
        QueueCompact,
    }
}
