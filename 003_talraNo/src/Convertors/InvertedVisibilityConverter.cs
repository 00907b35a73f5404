/*
 * Swaps Visible and Collapsed in both directions.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;

namespace _talraNo.Convertors;

public class InvertedVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        // Null collapses the element. Any non-Visibility value throws.
        if (value == null) return Visibility.Collapsed;
        Visibility visibility;
        if (value is Visibility)
        {
            visibility = (Visibility)value;
        }
        else
        {
            throw new ArgumentException("Visibility value supported only"); 
        }

        return visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        // Inversion is its own inverse, so ConvertBack reuses Convert.
        return Convert(value, targetType, parameter, language);
    }
}
