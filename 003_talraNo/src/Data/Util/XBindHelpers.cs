/*
 * Static functions that XAML x:Bind expressions call to combine strings, supply fallback text and
 * turn values into Visibility.
 */
using Microsoft.UI.Xaml;

namespace _talraNo.Data.Util;

/// <summary>
/// Helper methods to call from WinUI XAML x:bind. Important: All static, no fields, no constructor. Can't be your XBind class.
/// </summary>
public static class XBindHelpers
{
    public static (string, string) CreateTuple(string s1, string s2)
    {
        return (s1, s2);
    }

    public static string IfNullOrEmpty(string? str, string fallbackStr)
    {
        // Null or empty input shows the fallback instead.
        return string.IsNullOrEmpty(str) ? fallbackStr : str;
    }

    public static string Join(string string1, string string2)
    {
        // Null or empty parts are skipped, so Join("a", "") gives "a" without a trailing comma.
        return StringExtensions.JoinAll(", ", string1, string2);
    }

    public static string JoinSpace(string string1, string string2)
    {
        return StringExtensions.JoinAll(" ", string1, string2);
    }

    public static string Join(string string1, string string2, string string3)
    {
        return StringExtensions.JoinAll(", ", string1, string2, string3);
    }

    public static string JoinDash(string string1, string string2)
    {
        return StringExtensions.JoinAll(" - ", string1, string2);
    }

    public static string JoinDash(string string1, string string2, string string3)
    {
        return StringExtensions.JoinAll(" - ", string1, string2, string3);
    }

    public static Visibility VisibleIfNotEmpty(string string1, string string2, string string3)
    {
        // Visible if at least one of the three strings has text; all null or empty collapses.
        if (!new[] { string1, string2, string3 }.Any(x => !string.IsNullOrEmpty(x))) return Visibility.Collapsed;

        return Visibility.Visible;
    }

    public static Visibility VisibleAnd(bool? one, bool? two)
    {
        // A null bool counts as false, so both must be true to show; (true, null) collapses.
        if (!(one ?? false) || !(two ?? false))
            return Visibility.Collapsed;

        return Visibility.Visible;
    }

    public static Visibility ToVisibilityInverted(bool value)
    {
        return value ? Visibility.Collapsed : Visibility.Visible;
    }

    public static string ToLocalTime(DateTime? date)
    {
        // A null date gives empty text; otherwise the value is converted to local time, a Kind of
        // Unspecified being treated as UTC, and formatted with the current culture's default
        // pattern.
        return date?.ToLocalTime().ToString() ?? string.Empty;
    }
}
