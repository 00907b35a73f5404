/*
 * Turns a call history record type into either a colour brush or a direction icon, chosen by the
 * converter parameter "brush" or "icon". The brushes are built once as shared statics, so every
 * binding reuses the same instances. A non-record value, a missing or unknown parameter, or an
 * unmapped record type throws.
 */
using System;
using FontAwesome6;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;

namespace _talraNo.Data.CallHistory.UI.Converters;

internal sealed class CallHistoryTypeToIconConverter : IValueConverter
{
    private static readonly SolidColorBrush red = CreateBrush(Colors.Red);
    private static readonly SolidColorBrush green = CreateBrush(Colors.Green);
    private static readonly SolidColorBrush blue = CreateBrush(Color.FromRgb(35, 163, 215));
    private static readonly SolidColorBrush gray = CreateBrush(Colors.Gray);

    /// <summary>
    /// Copies alpha and the three channels one-to-one, so Colors.Red becomes an opaque 255,0,0
    /// Windows.UI.Color.
    /// </summary>
    private static SolidColorBrush CreateBrush(Color color)
    {
        return new SolidColorBrush(Windows.UI.Color.FromArgb(color.A, color.R, color.G, color.B));
    }

    public object Convert(object? value, Type targetType, object? parameter, string language)
    {
        if (value is not CallHistoryRecordType callHistoryRecordType)
            throw new ArgumentException("Only CallHistoryRecordType argument is supported", nameof(value));

        if (parameter is not string type)
            throw new ArgumentException("Converter's parameter must be set", nameof(parameter));

        // Missed and Abandoned share the red brush, and Any falls back to gray.
        if (type == "brush")
            return callHistoryRecordType switch
            {
                CallHistoryRecordType.Any => gray,
                CallHistoryRecordType.Missed => red,
                CallHistoryRecordType.Received => blue,
                CallHistoryRecordType.Outgoing => green,
                CallHistoryRecordType.Abandoned => red,
                _ => throw new ArgumentException("Unknown call history type", nameof(value))
            };

        // Missed, received and abandoned calls share the down-left arrow, so only the brush tells
        // them apart. Any shows no icon.
        if (type == "icon")
            return callHistoryRecordType switch
            {
                CallHistoryRecordType.Any => EFontAwesomeIcon.None,
                CallHistoryRecordType.Outgoing => EFontAwesomeIcon.Solid_PhoneArrowUpRight,
                CallHistoryRecordType.Missed or CallHistoryRecordType.Received or CallHistoryRecordType.Abandoned =>
                    EFontAwesomeIcon.Solid_PhoneArrowDownLeft,
                _ => throw new ArgumentException("Unknown call history type", nameof(value))
            };

        throw new ArgumentException("Unsupported converter's parameter (allowed values - \"brush\"/\"icon\")");
    }

    /// <summary>
    /// Conversion back is unsupported, so bindings using this converter must be one-way.
    /// </summary>
    public object ConvertBack(object? value, Type targetType, object? parameter, string language)
    {
        throw new NotImplementedException();
    }
}
