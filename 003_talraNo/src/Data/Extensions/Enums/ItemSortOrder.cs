/*
 * Two item orders; NumberAscending is 0, the default value.
 */
namespace _talraNo.Data.Extensions.Enums;
using _talraNo.Data.Util;

public enum ItemSortOrder
{
    NumberAscending,
    NameAscending
}
