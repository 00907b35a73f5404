/*
 * Formats and converts times between DateTime, DateTimeOffset, the MyPhone notification date type
 * and timestamp strings. Display helpers use the current culture's standard patterns. The MyPhone
 * timestamp and calendar strings use the invariant culture and UTC, so they read and print the
 * same way on every machine.
 */
using MyPhone.Notifications;
using DateTime = System.DateTime;
using TimeSpan = System.TimeSpan;
using MyPhoneDateTime = MyPhone.Notifications.DateTime;

namespace _talraNo.Data.Util;

public static class DateTimeUtils
{
    public const string ShortTimeFormat = "t";
    public const string ShortWeekFormat = "ddd";
    public const string ShortMonthFormat = "MMM dd";
    public const string YearFormat = "d";
    public const string GeneralDateTimeFormat = "g";
    /// <summary>
    /// This 24-hour pattern has second precision and is used in both directions by
    /// ToDateTimeOffset(string) and ToMyPhoneTimestamp.
    /// </summary>
    private const string MyPhoneTimestampFormat = "yyyy-MM-dd HH:mm:ss";
    /// <summary>
    /// T and Z are not specifiers here, so they appear as literal characters around the UTC time.
    /// </summary>
    private const string GoogleCalendarFormat = "yyyyMMddTHHmmssZ";


    public static long ToEpoch(this DateTime dateTime) => new DateTimeOffset(dateTime).ToUnixTimeMilliseconds();

    public static string FormatTime(this DateTime dateTime)
    {
        return dateTime.ToString(ShortTimeFormat);
    }

    public static string FormatWeekShort(this DateTime dateTime)
    {
        return dateTime.ToString(ShortWeekFormat);
    }
    public static string FormatMonthShort(this DateTime dateTime)
    {
        return dateTime.ToString(ShortMonthFormat);
    }
    public static string FormatYear(this DateTime dateTime)
    {
        return dateTime.ToString(YearFormat);
    }
    public static string FormatGeneral(this DateTime dateTime)
    {
        return dateTime.ToString(GeneralDateTimeFormat);
    }

    public static DateTime ToDateTime(this MyPhoneDateTime myPhoneDateTime)
    {
        // The fields are read as UTC. An all-zero value (see IsEmpty) throws here because month
        // and day must be at least 1.
        return new DateTime(myPhoneDateTime.Year, myPhoneDateTime.Month, myPhoneDateTime.Day, myPhoneDateTime.Hour, myPhoneDateTime.Minute,
            myPhoneDateTime.Second, DateTimeKind.Utc);
    }

    public static DateTimeOffset ToDateTimeOffset(this MyPhoneDateTime myPhoneDateTime)
    {
        return new DateTimeOffset(myPhoneDateTime.Year, myPhoneDateTime.Month, myPhoneDateTime.Day, myPhoneDateTime.Hour, myPhoneDateTime.Minute,
            myPhoneDateTime.Second, TimeSpan.Zero);
    }

    public static string ToGeneralString(this DateTime dateTime)
    {
        return dateTime.ToString("g");
    }

    public static TimeSpan TimePassed(this DateTime dateTime, bool isUtc = true)
    {
        DateTime now = isUtc ? DateTime.UtcNow : DateTime.Now;
        // Future times clamp to zero. The comparison ignores Kind, so isUtc must match how
        // dateTime was recorded.
        return now < dateTime ? TimeSpan.Zero : now - dateTime;
    }

    public static string FormatHourMinSec(this TimeSpan span)
    {
        // Under an hour this prints mm:ss; otherwise total hours are used, so 26 h 5 min 3 s gives
        // "26:05:03".
        if (span.TotalHours < 1)
        {
            return $"{span.Minutes:D2}:{span.Seconds:D2}";
        }

        return $"{(int) span.TotalHours:D2}:{span.Minutes:D2}:{span.Seconds:D2}";
    }

    public static string FormatSecOrMin(this TimeSpan timeInterval, ILocalizationService service)
    {
        double seconds = timeInterval.TotalSeconds;

        // Both branches truncate: 59.9 s gives "59" seconds and 125 s gives "2" minutes, each
        // followed by the localized unit.
        if (seconds < 60)
        {
            return $"{(int)seconds} {service.GetString("t_Sec/Text")}";
        }
        return $"{(int)timeInterval.TotalMinutes} {service.GetString("t_Min/Text")}";
    }

    public static DateTime ToDateTime(this Timestamp timestamp)
    {
        ArgumentNullException.ThrowIfNull(timestamp);
        // Only whole seconds are used. SpecifyKind marks the result as UTC so that later
        // ToLocalTime calls convert it.
        return DateTime.SpecifyKind(DateTimeOffset.FromUnixTimeSeconds(timestamp.Seconds).DateTime, DateTimeKind.Utc);
    }
    
    public static string ToFormattedLocalDateTimeString(this MyPhoneDateTime sollavexDateTime) => sollavexDateTime.ToDateTime().ToLocalTime().ToGeneralString();
    
    public static string ToFormattedLocalDateTimeString(this DateTime dateTime) => dateTime.ToLocalTime().ToGeneralString();

    /// <summary>
    /// Picks a format by the number of calendar days between the dates in local time, not by
    /// 24-hour periods. Today shows the time, 1 to 6 days back the weekday, under 365 days the
    /// month and day, and anything older the short date. A future date yields an empty string, and
    /// ToLocalTime treats an Unspecified kind as UTC.
    /// </summary>
    public static string ToAdaptiveLocalDateTimeString(this DateTime dateTime)
    {
        DateTime localTimeFromUtc = dateTime.ToLocalTime();
        DateTime now = DateTime.Now;
        var days = (now.Date - localTimeFromUtc.Date).Days;
        if (days < 0)
        {
            return string.Empty;
        }

        if (days == 0)
        {
            return localTimeFromUtc.FormatTime();
        }

        if (days < 7)
        {
            return localTimeFromUtc.FormatWeekShort();
        }

        return days < 365 ? localTimeFromUtc.FormatMonthShort() : localTimeFromUtc.FormatYear();
    }

    public static DateTimeOffset ToDateTimeOffset(string myPhoneTimestampUtc)
    {
        // AssumeUniversal reads the text as UTC, so the result has a zero offset. Text that does
        // not match the exact pattern throws FormatException.
        return DateTimeOffset.ParseExact(myPhoneTimestampUtc, MyPhoneTimestampFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal);
    }

    public static string ToMyPhoneTimestamp(this DateTimeOffset dateTime)
    {
        return dateTime.UtcDateTime.ToString(MyPhoneTimestampFormat, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatGeneral(this DateTimeOffset offset)
    {
        return offset.LocalDateTime.FormatGeneral();
    }

    public static string FormatGoogleCalendar(this DateTimeOffset offset)
    {
        return offset.UtcDateTime.ToString(GoogleCalendarFormat, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static DateTimeOffset SetTimeOfDay(this DateTimeOffset date, TimeSpan time)
    {
        // Moves the clock time within the same day and offset: 15:30 with time 09:00 adds -6:30. A
        // time of 24 h or more rolls into later days.
        TimeSpan difference = time - date.TimeOfDay;
        return date.Add(difference);
    }

    public static bool IsEmpty(this MyPhoneDateTime myPhoneDate)
    {
        // An all-zero value marks an unset date, which the DateTime conversions above would
        // reject.
        return myPhoneDate.Year    == 0 
               && myPhoneDate.Month  == 0
               && myPhoneDate.Day    == 0 
               && myPhoneDate.Hour   == 0 
               && myPhoneDate.Minute == 0 
               && myPhoneDate.Second == 0;
    }
}
