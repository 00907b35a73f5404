/*
 * Converts UTC DateTime values to local time for display and converts local values back to UTC.
 * Null passes through as null in both directions. A value that is not a DateTime, or a DateTime
 * whose Kind does not match the direction, throws ArgumentException, so Unspecified kinds are
 * rejected too.
 */
using System;
using Microsoft.UI.Xaml.Data;

namespace _talraNo.Convertors
{
    internal class UtcToLocalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value == null)
                return null;

            DateTime v;
            if (value is DateTime)
            {
                v = (DateTime)value;
            }
            else
            {
                throw new ArgumentException("Only DateTime is supported");
            }

            // Kind must be exactly Utc. A value parsed without zone information has Unspecified
            // Kind and is rejected here.
            if (v.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException("Only DateTime must be in UTC");
            }

            return v.ToLocalTime();
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            if (value == null)
                return null;

            DateTime v;
            if (value is DateTime)
            {
                v = (DateTime)value;
            }
            else
            {
                throw new ArgumentException("Only DateTime is supported");
            }

            if (v.Kind != DateTimeKind.Local)
            {
                throw new ArgumentException("DateTime must be local");
            }

            return v.ToUniversalTime();
        }
    }
}
