using System;
using System.Globalization;
using System.Linq;

namespace _talraNo.Data.Util;

public static class SearchUtils
{
    private static readonly CompareInfo CompareInfoInvariant = CultureInfo.InvariantCulture.CompareInfo;
    public static readonly char[] Separator = [' '];

    public static bool IsPrefixAccentInvariant(string source, string prefix) =>
        CompareInfoInvariant.IsPrefix(source, prefix, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace);

    public static bool SplitSearch(string[] search, params string[] source)
    {
        // Null and empty inputs are dropped, and the rest are split on spaces into words; for
        // example "Jean Dupont" gives "Jean" and "Dupont".
        string[] splitted = source
            .Where(a => !string.IsNullOrEmpty(a))
            .SelectMany(b => b.Split(Separator, StringSplitOptions.RemoveEmptyEntries))
            .ToArray();
        // Every search term has to start some word, in any order; for example ["du","je"] matches
        // "Jean Dupont". An empty search array always matches.
        return search.All(
            searchTerm => splitted
                .Any(spl => IsPrefixAccentInvariant(spl, searchTerm)));
    }
}
