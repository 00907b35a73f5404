/*
 * Converts between an enum value and an int for two-way bindings, rejecting other input and target
 * types with ArgumentException.
 */
using Microsoft.UI.Xaml.Data;

namespace _talraNo.Convertors;

/// <summary>
/// Convert an enum to an int and back
/// </summary>
internal class EnumToIntConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        if (value is not Enum)
        {
            throw new ArgumentException("The converter argument is not an enum!", nameof(value));
        }

        if (targetType != typeof(int) && targetType != typeof(object))
        {
            throw new ArgumentException("The target type is not int!", nameof(targetType));
        }

        // Unboxing to int only succeeds for enums whose underlying type is int.
        return (int)value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        if (value is not int intValue)
        {
            throw new ArgumentException("The back converter argument is not int!", nameof(value));
        }

        if (!targetType.IsEnum)
        {
            throw new ArgumentException("The back target type is not enum!", nameof(targetType));
        }

        var enumValues = targetType.GetEnumValues();
        var arrayLength = enumValues.Length;
        // The int is used as a position in the array of defined values, not as the numeric value.
        // For enum { A = 0, B = 5 }, 1 returns B and 5 throws because the array has only two
        // entries.
        if (intValue is >= 0 and < int.MaxValue && intValue < arrayLength)
        {
            return enumValues.GetValue(intValue);
        }
        else
        {
            throw new ArgumentOutOfRangeException(nameof(value), intValue, "Int is out of bounds of the enum '" + targetType.Name + "'");
        }
    }
}
