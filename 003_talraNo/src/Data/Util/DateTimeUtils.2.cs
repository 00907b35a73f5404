/*
 * Formats DateTime and TimeSpan values for display and turns MyPhone notification date types into
 * UTC DateTime values. The format constants are standard .NET specifiers, and the short week and
 * month forms swap in abbreviated day and month names from a copy of the current culture.
 */
using System;
using MyPhone.Notifications;
using System.Globalization;
using DateTime = System.DateTime;

namespace _talraNo.Data.Util;

public static class DateTimeUtils
{
    public const string ShortTimeFormat = "t";

    public const string WeekTimeFormat = "dddd";

    public const string MonthTimeFormat = "m";

    public const string YearTimeFormat = "d";

    public const string GeneralTimeFormat = "g";

    private static DateTimeFormatInfo ShortCurrentCulture()
    {
        // Clone gives a writable copy, so the name swaps below leave the thread's own culture
        // untouched.
        var culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
        var format = culture.DateTimeFormat;
        format.DayNames = format.AbbreviatedDayNames;
        format.MonthNames = format.AbbreviatedMonthNames;
        // Cultures whose day-month patterns use genitive month forms read these instead of
        // MonthNames, so both are swapped.
        format.MonthGenitiveNames = format.AbbreviatedMonthGenitiveNames;
        return format;
    }

    public static string FormatTime(this DateTime dateTime)
    {
        return dateTime.ToString(ShortTimeFormat);
    }

    public static string FormatWeekShort(this DateTime dateTime)
    {
        // "dddd" now yields the abbreviated day name, e.g. "Mon" instead of "Monday" in en-US.
        return dateTime.ToString(WeekTimeFormat, ShortCurrentCulture());
    }

    public static string FormatMonthShort(this DateTime dateTime)
    {
        return dateTime.ToString(MonthTimeFormat, ShortCurrentCulture());
    }

    public static string FormatYear(this DateTime dateTime)
    {
        return dateTime.ToString(YearTimeFormat);
    }

    public static string FormatGeneral(this DateTime dateTime)
    {
        return dateTime.ToString(GeneralTimeFormat);
    }

    /// <summary>
    /// Converts MyPhone notification date time object to C# <see cref="DateTime"/>
    /// </summary>
    /// <param name="myPhoneDateTime">MyPhone Date-Time object</param>
    public static DateTime ToDateTime(this MyPhone.Notifications.DateTime myPhoneDateTime)
    {
        // The fields are taken as UTC; out-of-range parts make the constructor throw
        // ArgumentOutOfRangeException.
        return new DateTime(myPhoneDateTime.Year, myPhoneDateTime.Month, myPhoneDateTime.Day, myPhoneDateTime.Hour,
            myPhoneDateTime.Minute, myPhoneDateTime.Second, DateTimeKind.Utc);
    }

    public static string FormatLong(this DateTime dateTime)
    {
        return dateTime.ToShortDateString()+" "+dateTime.ToShortTimeString();
    }

    public static TimeSpan TimePassed(this DateTime dateTime, bool isUtc = true)
    {
        var now = isUtc ? DateTime.UtcNow : DateTime.Now;
        // A time ahead of the chosen clock gives zero instead of a negative span; isUtc only picks
        // the clock and must match how the input was recorded.
        if (now < dateTime)
            return TimeSpan.Zero;
        return now - dateTime;
    }

    public static string FormatHourMinSec(this TimeSpan span)
    {
        // Under an hour the hours are dropped: 5 min 7 s gives "05:07"; otherwise whole hours are
        // counted, so 26 h 2 min 3 s gives "26:02:03".
        if (span.TotalHours < 1)
            return $"{span.Minutes:D2}:{span.Seconds:D2}";
        return $"{(int) span.TotalHours:D2}:{span.Minutes:D2}:{span.Seconds:D2}";
    }



    public static string FormatSecOrMin(this TimeSpan timeInterval, ILocalizationService service)
    {
        double msec = timeInterval.TotalSeconds;
        // Truncated: 59.9 s shows 59 and the localized seconds word; 150 s shows 2 and the minutes
        // word.
        return msec < 60 ? $"{(int)msec} {service.GetString("t_Sec/Text")}" : $"{(int)timeInterval.TotalMinutes} {service.GetString("t_Min/Text")}";
    }

    /// <summary>
    /// Converts MyPhone notification timestamp object to C# <see cref="DateTime"/>
    /// </summary>
    /// <param name="timestamp">MyPhone timestamp</param>
    public static DateTime ToDateTime(this Timestamp timestamp)
    {
        ArgumentNullException.ThrowIfNull(timestamp, nameof(timestamp));
        // Only Seconds is read; FromUnixTimeSeconds has zero offset, and SpecifyKind marks the
        // result Utc.
        return DateTime.SpecifyKind(DateTimeOffset.FromUnixTimeSeconds(timestamp.Seconds).DateTime, DateTimeKind.Utc);
    }
}
