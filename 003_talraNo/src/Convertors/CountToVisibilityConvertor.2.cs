using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.Xaml.Interactions.Core;

namespace _talraNo.Convertors;

/// <summary>
/// Converts count of items to Visibility depending on the configured predicate and comparison condition.
/// </summary>
public class CountToVisibilityConvertor : DependencyObject, IValueConverter
{
    /// <summary>
    /// The count that the bound value is compared with; it defaults to 0, so e.g. GreaterThan shows
    /// the element only while the bound count is above 0.
    /// </summary>
    public static readonly DependencyProperty CountProperty = DependencyProperty.Register(
        "Count",
        typeof(int),
        typeof(CountToVisibilityConvertor),
        new PropertyMetadata(0));

    /// <summary>
    /// The comparison condition used between the bound value and Count; it is owned by this converter.
    /// </summary>
    public static readonly DependencyProperty ComparisonConditionProperty = DependencyProperty.Register(
        "ComparisonCondition",
        typeof(ComparisonConditionType),
        typeof(CountToVisibilityConvertor),
        new PropertyMetadata(ComparisonConditionType.Equal));

    /// <summary>
    /// Gets or sets a value representing the count of items.
    /// </summary>
    public int Count
    {
        get => (int)GetValue(CountProperty);
        set => SetValue(CountProperty, value);
    }

    /// <summary>
    /// Gets or sets a value representing the comparison type for a predicate between the count of items and the target.
    /// </summary>
    public ComparisonConditionType ComparisonCondition
    {
        get => (ComparisonConditionType)GetValue(ComparisonConditionProperty);
        set => SetValue(ComparisonConditionProperty, value);
    }

    /// <inheritdoc/>
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        // The bound value is cast straight to int, so a null or non-int value throws
        // InvalidCastException. An undefined condition shows the element.
        return ComparisonCondition switch
        {
            ComparisonConditionType.Equal => ((int)value == Count ? Visibility.Visible : Visibility.Collapsed),
            ComparisonConditionType.NotEqual => ((int)value != Count ? Visibility.Visible : Visibility.Collapsed),
            ComparisonConditionType.GreaterThan => ((int)value > Count ? Visibility.Visible : Visibility.Collapsed),
            ComparisonConditionType.GreaterThanOrEqual => ((int)value >= Count ? Visibility.Visible : Visibility.Collapsed),
            ComparisonConditionType.LessThan => ((int)value < Count ? Visibility.Visible : Visibility.Collapsed),
            ComparisonConditionType.LessThanOrEqual => ((int)value <= Count ? Visibility.Visible : Visibility.Collapsed),
            _ => Visibility.Visible,
        };
    }

    /// <inheritdoc/>
    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }
}
