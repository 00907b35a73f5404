/*
 * Matches search terms against text fields by word prefix, ignoring case and diacritics, with the
 * invariant culture's comparer.
 */
using System.Globalization;

namespace _talraNo.Data.Util;

public static class SearchUtils
{
    public static readonly char[] Separator = [' '];

    private static readonly CompareInfo CompareInfoInvariant = CultureInfo.InvariantCulture.CompareInfo;

    public static bool IsPrefixAccentInvariant(string source, string prefix)
    {
        return CompareInfoInvariant.IsPrefix(source, prefix,
            CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace);
    }

    /// <summary>
    /// Every search term must prefix at least one space-separated word from the non-empty sources;
    /// search ["caf", "par"] against "Café Paris" matches, and an empty search array returns true.
    /// </summary>
    public static bool SplitSearch(string[] search, params string[] source)
    {
        var splitted = source.Where(a => !string.IsNullOrEmpty(a))
            .SelectMany(b => b.Split(Separator, StringSplitOptions.RemoveEmptyEntries))
            .ToArray();

        return search.All(searchTerm => splitted.Any(spl => IsPrefixAccentInvariant(spl, searchTerm)));
    }
}
