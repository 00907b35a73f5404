/*
 * Turns a message timestamp into display text whose detail shrinks with age: time of day, short
 * weekday, short month or year. The timestamp is shifted to local time before formatting, and
 * anything that is not a DateTime becomes an empty string.
 */
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats;

using Microsoft.UI.Xaml.Data;

internal class MessageTimeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        if(value is not DateTime datetime) return string.Empty;

        var timePassed = datetime.TimePassed(true).Days;
        // Adding the elapsed span to 1 Jan of year 1 turns it into calendar years. For example,
        // 400 days lands in year 2, giving year 1, so FormatYear is used.
        var dateTime = new DateTime(1, 1, 1) + datetime.TimePassed(true);
        var year = dateTime.Year - 1;

        if (timePassed < 1)
        {
            return datetime.ToLocalTime().FormatTime();
        }

        // Elapsed days from 1 to 7 show a short weekday. Day 8 through just under a year shows a
        // short month.
        if (timePassed >= 1 && timePassed <= 7)
        {
            return datetime.ToLocalTime().FormatWeekShort();
        }

        if (year < 1)
        {
            return datetime.ToLocalTime().FormatMonthShort();
        }

        if (year >= 1)
        {
            return datetime.ToLocalTime().FormatYear();
        }

        return datetime.ToLocalTime().FormatGeneral();
    }

    public object ConvertBack(object value, Type targetType, object? parameter, string language)
    {
        throw new NotImplementedException();
    }
}
