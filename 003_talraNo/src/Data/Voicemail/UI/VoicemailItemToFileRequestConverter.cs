/*
 * Turns a bound VoicemailListItem into its download request for XAML bindings; any other value,
 * including null, throws ArgumentException.
 */
using Microsoft.UI.Xaml.Data;

namespace _talraNo.Data.Voicemail.UI;

public class VoicemailItemToFileRequestConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        if (value is VoicemailListItem item)
        {
            return item.ToDownloadRequest();
        }

        throw new ArgumentException("value must be VoicemailListItem");
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        // Conversion is one-way, so converting back always throws.
        throw new NotImplementedException();
    }
}
