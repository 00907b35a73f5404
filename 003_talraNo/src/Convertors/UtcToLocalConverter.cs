/*
 * Converts DateTime values between UTC and local time in both binding directions. Each direction
 * checks the value's Kind, and a null value passes through as null.
 */
using Microsoft.UI.Xaml.Data;
using System;

namespace _talraNo.Convertors;

sealed class UtcToLocalConverter : IValueConverter
{
    // Converters UTC time to local time
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        if (value == null) return null;
        DateTime dt;
        if (value is DateTime val) dt = val;
        else throw new ArgumentException("Only DateTime is supported");
        // Unspecified or Local values throw, so a source that drops the Kind must mark it as UTC
        // first.
        if (dt.Kind != DateTimeKind.Utc) throw new ArgumentException("Only DateTime must be in UTC");
        return dt.ToLocalTime();
    }

    // Converters local time to UTC time
    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        if (value == null) return null;
        DateTime dt;
        if (value is DateTime val) dt = val;
        else throw new ArgumentException("Only DateTime is supported");
        // A value without the Local kind, including Unspecified, throws instead of being
        // converted.
        if (dt.Kind != DateTimeKind.Local) throw new ArgumentException("DateTime must be local");
        return dt.ToUniversalTime();
    }
}
