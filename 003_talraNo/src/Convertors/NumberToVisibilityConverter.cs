/*
 * Shows an element only when the bound string is a valid extension number or a valid phone number
 * according to the shared number sanitizer.
 */
using _talraNo.Data.Dialer;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;

namespace _talraNo.Convertors;

public class NumberToVisibilityConverter : IValueConverter
{
    private static readonly INumberSanitizer _numberSanitizer = App.GetService<INumberSanitizer>();

    public object Convert(object value, Type targetType, object parameter, string language)
    {
        // Null and non-string values collapse the element.
        if (value is not string s)
        {
            return Visibility.Collapsed;
        }

        return _numberSanitizer.IsValidExtensionNumber(s) || _numberSanitizer.IsValidPhoneNumber(s)
            ? Visibility.Visible
            : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }
}
