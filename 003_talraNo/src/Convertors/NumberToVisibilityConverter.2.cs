using _talraNo.Data.Dialer;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;

namespace _talraNo.Convertors;

public class NumberToVisibilityConverter : IValueConverter
{
    private static readonly INumberSanitizer _numberSanitizer;

    /// <summary>
    /// The sanitizer is resolved once per process from the app's service container, so it must be
    /// registered before the first use of this converter.
    /// </summary>
    static NumberToVisibilityConverter()
    {
        _numberSanitizer = App.GetService<INumberSanitizer>();
    }

    public object Convert(object value, Type targetType, object parameter, string language)
    {
        // Null and non-string values hide the item.
        if (value is not string number)
        {
            return Visibility.Collapsed;
        }

        // Visible when the text is either an extension number or an external phone number.
        return _numberSanitizer.IsValidExtensionNumber(number) || _numberSanitizer.IsValidPhoneNumber(number) ? Visibility.Visible : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }
}
