/*
 * Extension and static helpers for common string checks and edits. Most return the input unchanged
 * instead of throwing when an edit does not apply, such as a missing prefix, an empty string or an
 * out-of-range substring. The emptiness checks read Length and so throw on null, except
 * IsNullOrEmpty, whose NotNullWhen attribute lets callers skip null checks after a false result.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;


namespace _talraNo.Data.Util;

public static partial class StringExtensions
{
    public static bool IsEmpty(this string str)
    {
        return str.Length == 0;
    }

    public static bool IsNotEmpty(this string str)
    {
        return str.Length != 0;
    }

    public static bool IsNullOrEmpty([NotNullWhen(false)] this string? str)
    {
        return str == null || str.Length == 0;
    }

    public static string IfEmpty(this string str, string fallbackStr)
    {
        return IsEmpty(str) ? fallbackStr : str;
    }

    /// <summary>
    /// Returns the first char that is a letter or digit, or null when there is none, including for
    /// an empty string.
    /// </summary>
    public static char? GetFirstLetterOrDigit(this string str)
    {
        foreach (var c in str)
            if (char.IsLetterOrDigit(c))
                return c;
        return null;
    }

    public static bool EqualsIgnoreCase(this string str, string anotherStr)
    {
        return str.Equals(anotherStr, StringComparison.OrdinalIgnoreCase);
    }

    public static bool ContainsIgnoreCase(this string str, string anotherStr)
    {
        // Unlike EqualsIgnoreCase, which is ordinal, this uses the current culture's case rules.
        return str.Contains(anotherStr, StringComparison.CurrentCultureIgnoreCase);
    }

    public static string RemovePrefix(this string str, string prefix)
    {
        // The string StartsWith overload used here compares with the current culture, while the
        // span overloads below compare ordinally.
        return str.StartsWith(prefix) ? str.Substring(prefix.Length) : str;
    }

    public static string RemoveSuffix(this string str, string suffix)
    {
        return str.EndsWith(suffix) ? str.Substring(0, str.Length - suffix.Length) : str;
    }

    public static ReadOnlySpan<char> RemovePrefix(this ReadOnlySpan<char> str, ReadOnlySpan<char> prefix)
    {
        return str.StartsWith(prefix) ? str.Slice(prefix.Length) : str;
    }

    public static ReadOnlySpan<char> RemoveSuffix(this ReadOnlySpan<char> str, ReadOnlySpan<char> suffix)
    {
        return str.EndsWith(suffix) ? str.Slice(0, str.Length - suffix.Length) : str;
    }

    public static string RemoveFirst(this string str)
    {
        return IsEmpty(str) ? str : str.Substring(1);
    }

    public static string RemoveLast(this string str)
    {
        return IsEmpty(str) ? str : str.Substring(0, str.Length - 1);
    }

    public static string SubstringBefore(this string str, char delimiter)
    {
        var size = str.IndexOf(delimiter);
        // "key=value" with '=' gives "key"; without the delimiter the whole string comes back.
        return size == -1 ? str : str.Substring(0, size);
    }

    public static string JoinAll(string separator, params string[] strings)
    {
        // Null and empty entries are dropped before joining, so no doubled separators appear:
        // JoinAll(", ", "a", "", "b") gives "a, b".
        return string.Join(separator, strings.Where(s => !IsNullOrEmpty(s)));
    }

    public static string FirstValidOrEmpty(IEnumerable<string> strings)
    {
        // Returns empty, never null, when no entry has text.
        return strings.FirstOrDefault(str => !IsNullOrEmpty(str)) ?? string.Empty;
    }

    public static string ReplaceSafe(this string _this, string oldValue, string newValue)
    {
        // string.Replace throws on an empty oldValue, so an empty one leaves the string unchanged
        // instead.
        return IsEmpty(oldValue) ? _this : _this.Replace(oldValue, newValue);
    }

    public static int ParseInt(this string? str, int defaultValue)
    {
        // Falls back to defaultValue for null or unparsable text; int.TryParse reads it with the
        // current culture.
        return str == null ? defaultValue : int.TryParse(str, out var value) ? value : defaultValue;
    }

    public static string SubstringSafe(this string str, int startIndex, int length)
    {
        // A start outside the string or a non-positive length gives empty. On "hello": (1, 10)
        // returns "ello" because the length runs past the end, (1, 2) returns "el", and (5, 1)
        // returns empty.
        if (startIndex >= str.Length || startIndex < 0 || length <= 0) return string.Empty;

        // Returns the same instance when the whole string is requested.
        if (startIndex == 0 && length >= str.Length) return str;

        if (length + startIndex >= str.Length) return str.Substring(startIndex);

        return str.Substring(startIndex, length);
    }

    public static string RemoveSequentialSpaces(this string str)
    {
        // Any run of two or more whitespace chars, tabs and newlines included, becomes one space;
        // a single tab stays as it is.
        return IsEmpty(str) ? str : SequentialSpaces().Replace(str, " ");
    }

    [GeneratedRegex(@"\s{2,}")]
    private static partial Regex SequentialSpaces();
}
