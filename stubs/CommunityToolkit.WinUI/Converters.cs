// Stand-in for the toolkit's converters (not served) that 003_talraNo's XAML uses, in the 8.x
// (CommunityToolkit.WinUI.Converters) and 7.x (CommunityToolkit.WinUI.UI.Converters) namespaces.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace CommunityToolkit.WinUI.Converters
{
    /// <summary>TrueValue for true (Visible by default), FalseValue otherwise (Collapsed by default).</summary>
    public class BoolToVisibilityConverter : DependencyObject, IValueConverter
    {
        public static readonly DependencyProperty TrueValueProperty =
            DependencyProperty.Register(nameof(TrueValue), typeof(object), typeof(BoolToVisibilityConverter), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty FalseValueProperty =
            DependencyProperty.Register(nameof(FalseValue), typeof(object), typeof(BoolToVisibilityConverter), new PropertyMetadata(Visibility.Collapsed));

        public object TrueValue
        {
            get => GetValue(TrueValueProperty);
            set => SetValue(TrueValueProperty, value);
        }

        public object FalseValue
        {
            get => GetValue(FalseValueProperty);
            set => SetValue(FalseValueProperty, value);
        }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            var result = value is true;
            if (bool.TryParse(parameter as string, out var invert) && invert)
            {
                result = !result;
            }
            // The chosen value is returned as stored, whereas the toolkit also converts it to
            // targetType, so a TrueValue or FalseValue written as plain text in XAML reaches the
            // binding here as a string.
            return result ? TrueValue : FalseValue;
        }

        /// <summary>
        /// The parameter is ignored here, whereas the toolkit also inverts this result when the
        /// parameter parses as true, so an inverted two-way binding converts back the other way in
        /// this stub.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, string language) => Equals(value, TrueValue);
    }

    /// <summary>NotEmptyValue for a value that is not null (nor an empty string), EmptyValue otherwise.</summary>
    public class EmptyObjectToObjectConverter : DependencyObject, IValueConverter
    {
        public static readonly DependencyProperty EmptyValueProperty =
            DependencyProperty.Register(nameof(EmptyValue), typeof(object), typeof(EmptyObjectToObjectConverter), new PropertyMetadata(null));

        public static readonly DependencyProperty NotEmptyValueProperty =
            DependencyProperty.Register(nameof(NotEmptyValue), typeof(object), typeof(EmptyObjectToObjectConverter), new PropertyMetadata(null));

        public object EmptyValue
        {
            get => GetValue(EmptyValueProperty);
            set => SetValue(EmptyValueProperty, value);
        }

        public object NotEmptyValue
        {
            get => GetValue(NotEmptyValueProperty);
            set => SetValue(NotEmptyValueProperty, value);
        }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            var empty = value == null || value is string text && text.Length == 0;
            if (bool.TryParse(parameter as string, out var invert) && invert)
            {
                empty = !empty;
            }
            return empty ? EmptyValue : NotEmptyValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
    }

    /// <summary>EmptyValue for a null or empty string, NotEmptyValue otherwise.</summary>
    public class EmptyStringToObjectConverter : EmptyObjectToObjectConverter
    {
    }

    /// <summary>The opposite of a bool, both ways.</summary>
    public class BoolNegationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language) => value is not true;

        public object ConvertBack(object value, Type targetType, object parameter, string language) => value is not true;
    }

    /// <summary>Collapsed for a null or empty string, Visible otherwise.</summary>
    public class StringVisibilityConverter : EmptyObjectToObjectConverter
    {
        public StringVisibilityConverter()
        {
            EmptyValue = Visibility.Collapsed;
            NotEmptyValue = Visibility.Visible;
        }
    }

    /// <summary>Visible when the number is above GreaterThan (and below LessThan, where set), Collapsed otherwise.</summary>
    public class DoubleToVisibilityConverter : DependencyObject, IValueConverter
    {
        public static readonly DependencyProperty GreaterThanProperty =
            DependencyProperty.Register(nameof(GreaterThan), typeof(double), typeof(DoubleToVisibilityConverter), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty LessThanProperty =
            DependencyProperty.Register(nameof(LessThan), typeof(double), typeof(DoubleToVisibilityConverter), new PropertyMetadata(double.NaN));

        public double GreaterThan
        {
            get => (double)GetValue(GreaterThanProperty);
            set => SetValue(GreaterThanProperty, value);
        }

        public double LessThan
        {
            get => (double)GetValue(LessThanProperty);
            set => SetValue(LessThanProperty, value);
        }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value == null)
            {
                return Visibility.Collapsed;
            }
            var number = System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
            // The parameter is ignored here, whereas the toolkit inverts the result when it parses
            // as true; with both bounds left unset (NaN), every non-null number comes out Visible
            // in this stub.
            var visible = (double.IsNaN(GreaterThan) || number > GreaterThan) && (double.IsNaN(LessThan) || number < LessThan);
            return visible ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
    }
}

namespace CommunityToolkit.WinUI.UI.Converters
{
    public class BoolToVisibilityConverter : CommunityToolkit.WinUI.Converters.BoolToVisibilityConverter
    {
    }

    public class EmptyObjectToObjectConverter : CommunityToolkit.WinUI.Converters.EmptyObjectToObjectConverter
    {
    }

    public class StringVisibilityConverter : CommunityToolkit.WinUI.Converters.StringVisibilityConverter
    {
    }

    public class DoubleToVisibilityConverter : CommunityToolkit.WinUI.Converters.DoubleToVisibilityConverter
    {
    }
}
