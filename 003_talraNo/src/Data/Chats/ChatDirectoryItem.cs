/*
 * Labels a chat directory for the search bar, using DisplayName as its filter name.
 */
using _talraNo.Controls;

namespace _talraNo.Data.Chats;

public record ChatDirectoryItem(ChatDirectory Directory, string DisplayName) : ISearchBarFilterItem
{
    string ISearchBarFilterItem.Name => DisplayName;
}
