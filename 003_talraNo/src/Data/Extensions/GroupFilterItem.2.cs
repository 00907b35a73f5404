/*
 * Search bar filter entry that pairs a GroupFilterId with a display name and a kind: All,
 * Favorites or Group.
 */
using _talraNo.Controls;

namespace _talraNo.Data.Extensions;

public record GroupFilterItem(GroupFilterId FilterId, string DisplayName, GroupFilterItem.FilterType Type)
    : ISearchBarFilterItem
{
    public enum FilterType
    {
        All,
        Favorites,
        Group
    }

    /// <summary>
    /// Explicit implementation, so Name is reachable only through ISearchBarFilterItem and always
    /// returns DisplayName.
    /// </summary>
    string ISearchBarFilterItem.Name => DisplayName;
}
