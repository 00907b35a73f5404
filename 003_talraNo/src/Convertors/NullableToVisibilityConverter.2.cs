/*
 * Shows an element when the bound value is non-null and collapses it when the value is null. The
 * Inverted dependency property swaps the two outcomes.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace _talraNo.Convertors
{
    public class NullableToVisibilityConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// Registered under the name "Inverted" with default false, so a converter that never sets
        /// it hides null values.
        /// </summary>
        public static readonly DependencyProperty InvertedProperty =
            DependencyProperty.Register("Inverted", typeof(bool), typeof(NullableToVisibilityConverter), new PropertyMetadata(false));

        public object Convert(object? value, Type? targetType, object parameter, string language)
        {
            if (Inverted)
            {
                return value is not null ? Visibility.Collapsed : Visibility.Visible;
            }

            return value is null ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// CLR wrapper over InvertedProperty. Reads and writes go through the dependency property
        /// store.
        /// </summary>
        public bool Inverted
        {
            get => (bool)GetValue(InvertedProperty);
            set => SetValue(InvertedProperty, value);
        }
    }
}
