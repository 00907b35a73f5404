/*
 * Page sizes: 30 items per regular page and 20 per search page.
 */
namespace _talraNo.Data.Util;

internal static class IncrementalLoadingUtils
{
    public const int PAGE_ITEMS_COUNT = 30;

    public const int SEARCH_ITEMS_COUNT = 20;
}
