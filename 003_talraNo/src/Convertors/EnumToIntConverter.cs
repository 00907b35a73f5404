/*
 * Converts an enum to its int value for a binding and back, where ConvertBack treats the int as a
 * position in the enum's value list. Convert accepts only an int or object target type.
 */
using Microsoft.UI.Xaml.Data;
using System;

namespace _talraNo.Convertors;

sealed class EnumToIntConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        if (value is not Enum) throw new ArgumentException("The converter argument is not an enum!", nameof(value));
        if (targetType != typeof(int) && targetType != typeof(object)) throw new ArgumentException("The target type is not int!", nameof(targetType));
        return (int)value;
    }
    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        if (value is not int) throw new ArgumentException("The back converter argument is not int!", nameof(value));
        if (!targetType.IsEnum) throw new ArgumentException("The back target type is not enum!", nameof(targetType));
        var intValue = (int)value;
        var enumValues = targetType.GetEnumValues();
        var enumValuesCount = enumValues.Length;
        // Position and numeric value agree only when the members run 0, 1, 2 and so on without
        // gaps, which EnumExtensions.CanBeUsedAsIndex tests. For a three-member enum, 2 returns
        // the third member, while 3 or -1 throws.
        if (0 <= intValue && intValue < enumValuesCount) return enumValues.GetValue(intValue);
        throw new ArgumentOutOfRangeException(nameof(value), intValue, $"Int is out of bounds of the enum '{targetType.Name}'");
    }
}
