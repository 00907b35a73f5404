using _talraNo.Controls.Selectors;

namespace _talraNo.Data.Extensions;

/// <summary>
/// The UI item representing a bridge or extension group to filter by in a dashboard.
/// </summary>
public class GroupFilterItem : DynamicSelectorItem
{
    private GroupFilter _filter;
    private FilterSelectionType _selectionType;

    public GroupFilterItem(GroupFilter filter, FilterSelectionType selectionType)
        : base(filter.DisplayName, selectionType != FilterSelectionType.None)
    {
        _filter = filter;
        _selectionType = selectionType;
    }

    /// <summary>
    /// Identity and type are read from the wrapped filter; selection state is held separately.
    /// </summary>
    public GroupFilterId FilterId => _filter.FilterId;

    public GroupFilterType Type => _filter.Type;

    public FilterSelectionType SelectionType => _selectionType;
}
