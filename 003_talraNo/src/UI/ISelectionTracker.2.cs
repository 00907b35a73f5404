namespace _talraNo.UI;

/// <summary>
/// Interface for a service that tracks which items are selected in a selectable container
/// </summary>
public interface ISelectionTracker<TItem>
{
    /// <summary>
    /// Checks if the given item is selected
    /// </summary>
    /// <param name="item"></param>
    /// <returns>true if is selected, otherwise false</returns>
    bool IsSelected(TItem item);

    /// <summary>
    /// Selects given item
    /// </summary>
    /// <param name="item"></param>
    void Select(TItem item);

    /// <summary>
    /// Unselects given item
    /// </summary>
    /// <param name="item"></param>
    void Unselect(TItem item);
}
