/*
 * Holds page sizes for incremental loading: 30 items per page and 20 per search.
 */
namespace _talraNo.Data.Util;

internal static class IncrementalLoadingUtils
{
    public const int PAGE_ITEMS_COUNT = 30;
    public const int SEARCH_ITEMS_COUNT = 20;
}
