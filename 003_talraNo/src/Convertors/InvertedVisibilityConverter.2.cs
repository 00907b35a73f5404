/*
 * Flips a Visibility value for XAML bindings: Visible becomes Collapsed and anything else becomes
 * Visible. ConvertBack runs the same flip because the mapping is its own inverse.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace _talraNo.Convertors
{
    public class InvertedVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Null collapses instead of throwing, unlike every other value that is not a
            // Visibility.
            if (value == null)
            {
                return Visibility.Collapsed;
            }

            Visibility v;
            if (value is Visibility)
            {
                v = (Visibility)value;
            }
            else
            {
                throw new ArgumentException("Visibility value supported only");
            }

            return v == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return Convert(value, targetType, parameter, language);
        }
    }
}
