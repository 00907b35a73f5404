namespace _talraNo.Platform.Windows.TaskBar;

/// <summary>
/// Used when polling the user's taskbar destination list for a given application
/// </summary>
public enum KnownDestinationCategory
{
    /// <summary>
    /// List of frequently used files for an application, this category appears automatically
    /// </summary>
    Frequent = 1,

    /// <summary>
    /// List of recently used files for an application
    /// </summary>
    Recent = 2
}
