/*
 * Contract for a search-bar filter entry, which exposes only a name.
 */
namespace _talraNo.Controls;
public interface ISearchBarFilterItem
{
    string Name { get; }
}
