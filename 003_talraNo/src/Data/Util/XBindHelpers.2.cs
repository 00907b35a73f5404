/*
 * Static helpers for XAML bindings that build tuples, join display strings while skipping blank
 * parts, map strings and flags to Visibility, and convert optional dates to local time.
 */
using System;
using System.Linq;
using Microsoft.UI.Xaml;

namespace _talraNo.Data.Util
{
    public static class XBindHelpers
    {
        public static (string, string) CreateTuple(string s1, string s2)
        {
            return (s1, s2);
        }

        /// <summary>
        /// Example: Join("a", "", "c") gives "a, c", since JoinAll drops null and empty parts.
        /// </summary>
        public static string Join(string string1, string string2)
        {
            return StringExtensions.JoinAll(", ", string1, string2);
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
            // Visible when at least one of the three strings is neither null nor empty.
            return new[] { string1, string2, string3 }.Any(x => !string.IsNullOrEmpty(x))
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public static Visibility VisibleAnd(bool? one, bool? two)
        {
            // Null counts as false, so only two true values give Visible.
            return one is true && two is true ? Visibility.Visible : Visibility.Collapsed;
        }

        public static DateTime? ToLocalTime(DateTime? date) => date?.ToLocalTime();
    }
}
