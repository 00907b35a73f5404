/*
 * Lists the kinds of special folder the platform layer can name.
 */
namespace _talraNo.Platform.Enums;

public enum SpecialFolderType
{
    Contacts,
    Downloads,
    Favorites,
    Links,
    SavedGames,
    SavedSearches
}
