/*
 * Null- and empty-aware string helpers: emptiness checks with fallbacks, prefix and suffix
 * trimming, joining and picking that skip null or empty parts, and parsing with a default.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace _talraNo.Data.Util
{
    public static class StringExtensions
    {
        /// <summary>
        /// Reads Length directly, so a null string throws NullReferenceException; use IsNullOrEmpty
        /// where null is possible.
        /// </summary>
        public static bool IsEmpty(this string str)
        {
            return str.Length == 0;
        }

        public static bool IsNotEmpty(this string str)
        {
            return str.Length > 0;
        }

        public static bool IsNullOrEmpty([NotNullWhen(false)] this string? str)
        {
            return str is null || str.IsEmpty();
        }

        public static string IfEmpty(this string str, string fallbackStr)
        {
            return str.IsEmpty() ? fallbackStr : str;
        }

        public static string? IfNullOrEmpty(this string? str, string fallbackStr)
        {
            return str is null || str.IsEmpty() ? fallbackStr : str;
        }

        public static bool EqualsIngoreCase(this string str, string anotherStr)
        {
            return str.Equals(anotherStr, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Example: "abc".RemovePrefix("ab") gives "c"; a string without the prefix comes back
        /// unchanged.
        /// </summary>
        public static string RemovePrefix(this string str, string prefix)
        {
            return str.StartsWith(prefix) ? str[prefix.Length..] : str;
        }

        public static string RemoveSuffix(this string str, string suffix)
        {
            return str.EndsWith(suffix) ? str[..^suffix.Length] : str;
        }

        public static string RemoveFirst(this string str)
        {
            return str.IsEmpty() ? str : str[1..];
        }

        public static string RemoveLast(this string str)
        {
            return str.IsEmpty() ? str : str[..^1];
        }

        /// <summary>
        /// Null and empty entries are dropped before joining, so JoinAll(", ", "a", "", "b") gives
        /// "a, b" with no doubled separator.
        /// </summary>
        public static string JoinAll(string separator, params string[] strings)
        {
            return string.Join(separator, strings.Where(s => !s.IsNullOrEmpty()));
        }

        public static string FirstValidOrEmpty(IEnumerable<string?> strings)
        {
            return strings.Where(str => !str.IsNullOrEmpty()).FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// string.Replace throws on an empty oldValue, so that case returns the input unchanged.
        /// </summary>
        public static string ReplaceSafe(this string _this, string oldValue, string newValue)
        {
            return oldValue.IsEmpty() ? _this : _this.Replace(oldValue, newValue);
        }

        public static int ParseInt(this string? str, int defaultValue)
        {
            // Null and unparsable text both yield defaultValue; for example, "12x" gives the
            // default.
            if (str == null)
                return defaultValue;
            return int.TryParse(str, out var integer) ? integer : defaultValue;
        }
    }
}
