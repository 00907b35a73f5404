/*
 * Maps a queue-call deal status to a Font Awesome icon for one-way bindings. Null gives no icon,
 * and any other value type or an unmapped status throws.
 */
using System;
using FontAwesome6;
using Microsoft.UI.Xaml.Data;
using MyPhone.Notifications;

namespace _talraNo.Data.CallHistory.UI.Converters;

public sealed class CallHistoryQueueDealStatusToIconConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, string language)
    {
        if (value == null) return EFontAwesomeIcon.None;

        if (value is not QueueCallDealStatus queueCallDealStatus)
            throw new ArgumentException($@"Only {nameof(QueueCallDealStatus)} argument is supported",
                nameof(value));

        // For example, Dealing maps to the hourglass-start icon, and a status outside the three
        // named cases throws ArgumentOutOfRangeException.
        return queueCallDealStatus switch
        {
            QueueCallDealStatus.NotDealt => EFontAwesomeIcon.Solid_CircleMinus,
            QueueCallDealStatus.Dealing => EFontAwesomeIcon.Solid_HourglassStart,
            QueueCallDealStatus.Dealt => EFontAwesomeIcon.Solid_Check,
            _ => throw new ArgumentOutOfRangeException(nameof(value))
        };
    }

    /// <summary>
    /// Conversion back is unsupported, so bindings that use this converter must be one-way.
    /// </summary>
    public object ConvertBack(object? value, Type targetType, object? parameter, string language)
    {
        throw new NotImplementedException();
    }
}
