/*
 * Names the special folders that ISpecialFolderService.GetPath can resolve to a path.
 */
namespace _talraNo.Platform.Enums
{
    public enum SpecialFolderType
    {
        Contacts,
        Downloads,
        Favorites,
        Links,
        SavedGames,
        SavedSearches,
    }
}
