/*
 * Group filter choice; All is 0, the default value.
 */
namespace _talraNo.Data.Extensions;
public enum GroupFilterType
{
    All,
    Favorites,
    Group
}
