/*
 * Turns an integer binding value into Visible or Collapsed by comparing it with a configurable
 * Count, using a configurable comparison. Count and ComparisonCondition are dependency properties,
 * so XAML can set or bind them on the converter instance.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.Xaml.Interactivity;
using Visibility = Microsoft.UI.Xaml.Visibility;

namespace _talraNo.Convertors
{
    public class CountToVisibilityConvertor : DependencyObject, IValueConverter
    {
       /// <summary>
       /// Count is registered as a dependency property so it can be bound, not just set literally.
       /// Its default of 0 makes the converter compare against zero unless configured.
       /// </summary>
       public static readonly DependencyProperty CountProperty =
            DependencyProperty.Register("Count", typeof(int), typeof(CountToVisibilityConvertor), new PropertyMetadata(0));

        public int Count
        {
            get { return (int)GetValue(CountProperty); }
            set { SetValue(CountProperty, value); }
        }
        
        /// <summary>
        /// The comparison defaults to Equal, so with no settings the element is visible only when
        /// the bound value is 0.
        /// </summary>
        public static readonly DependencyProperty ComparisonConditionProperty =
            DependencyProperty.Register("ComparisonCondition", typeof(ComparisonConditionType), typeof(CountToVisibilityConvertor), new PropertyMetadata(ComparisonConditionType.Equal));

        public ComparisonConditionType ComparisonCondition
        {
            get { return (ComparisonConditionType)GetValue(ComparisonConditionProperty); }
            set { SetValue(ComparisonConditionProperty, value); }
        }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // The bound value is cast to int directly, so null or a non-int value throws instead
            // of collapsing. Example: with Count 0 and GreaterThan, a value of 3 gives Visible and
            // 0 gives Collapsed. A comparison value not listed here leaves the element Visible.
            return ComparisonCondition switch
            {
                ComparisonConditionType.Equal          => (int)value == Count ? Visibility.Visible : Visibility.Collapsed,
                ComparisonConditionType.NotEqual       => (int)value != Count ? Visibility.Visible : Visibility.Collapsed,
                ComparisonConditionType.GreaterThan    => (int)value > Count  ? Visibility.Visible : Visibility.Collapsed,
                ComparisonConditionType.GreaterThanOrEqual=>(int)value >= Count ? Visibility.Visible : Visibility.Collapsed,
                ComparisonConditionType.LessThan       => (int)value < Count  ? Visibility.Visible : Visibility.Collapsed,
                ComparisonConditionType.LessThanOrEqual=> (int)value <= Count ? Visibility.Visible : Visibility.Collapsed,
                _                                       => Visibility.Visible
            };
        }

        /// <summary>
        /// Visibility cannot be turned back into a count, so only one-way bindings are supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
