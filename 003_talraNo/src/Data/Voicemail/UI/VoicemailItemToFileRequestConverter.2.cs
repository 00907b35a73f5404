/*
 * Turns a bound voicemail list item into its download request. Any other value throws, and
 * converting back is not supported.
 */
using System;
using Microsoft.UI.Xaml.Data;

namespace _talraNo.Data.Voicemail.UI;

public class VoicemailItemToFileRequestConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, string? language)
    {
        if (value is VoicemailListItem item)
        {
            return item.ToDownloadRequest();
        }

        // A null value also ends here, because the type pattern above never matches null.
        throw new ArgumentException("value must be VoicemailListItem");
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotSupportedException();
    }
}
