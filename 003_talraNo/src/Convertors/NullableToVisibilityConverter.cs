/*
 * Shows an element when the bound value is non-null, or when it is null if Inverted is set.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;

namespace _talraNo.Convertors;

/// <summary>
/// The class derives from DependencyObject so that Inverted can be set or bound in XAML as a
/// dependency property. Inverted defaults to false.
/// </summary>
public class NullableToVisibilityConverter : DependencyObject, IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        if (Inverted)
        {
            return value != null ? Visibility.Collapsed : Visibility.Visible;
        }
        else
        {
            return value == null ? Visibility.Collapsed : Visibility.Visible;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }

    public bool Inverted
    {
        get { return (bool)GetValue(InvertedProperty); }
        set { SetValue(InvertedProperty, value); }
    }

    public static readonly DependencyProperty InvertedProperty =
        DependencyProperty.Register("Inverted", typeof(bool), typeof(NullableToVisibilityConverter), new PropertyMetadata(false));
}
