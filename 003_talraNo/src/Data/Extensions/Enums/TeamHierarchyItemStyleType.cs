namespace _talraNo.Data.Extensions.Enums;

/// <summary>
/// The template style for displaying extensions in team hierarchy.
/// </summary>
public enum TeamHierarchyItemStyleType
{
    /// <summary>
    /// AllDefault is 0 and therefore the default style.
    /// </summary>
    AllDefault,
    AllCompact,
    QueueDefault,
    QueueCompact
}
