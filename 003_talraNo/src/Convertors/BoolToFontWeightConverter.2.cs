/*
 * Turns a bool into a FontWeight for XAML bindings. False always yields Normal. True yields Bold
 * unless the converter parameter is a string naming another weight, which Parse resolves.
 */
using Microsoft.UI.Text;
using Microsoft.UI.Xaml.Data;

namespace _talraNo.Convertors;

using System;
using Windows.UI.Text;

/// <summary>
/// Converts a boolean value to a FontWeight
/// </summary>
internal class BoolToFontWeightConverter : IValueConverter
{
    /// <summary>
    /// Convert
    /// </summary>
    public object Convert(object? value, Type? targetType, object? parameter, string? language)
    {
        // Null or any non-bool input throws rather than falling back to a default weight.
        if (value is not bool isBold)
        {
            throw new ArgumentException("Bool value only supported", nameof(value));
        }

        // A parameter that is not a string counts as no parameter, so true still gives Bold.
        string? weightText = parameter as string;
        if (weightText == null)
        {
            return (isBold ? FontWeights.Bold : FontWeights.Normal);
        }

        // Example: true with parameter "SemiBold" gives SemiBold, and true with an unrecognized
        // name such as "Heavy" falls back to Bold. False ignores the parameter.
        return isBold ? Parse(weightText) ?? FontWeights.Bold : FontWeights.Normal;
    }

    private static FontWeight? Parse(string boldness)
    {
        // Matching ignores case but is otherwise exact, so spaced or hyphenated names return null.
        return boldness.ToLowerInvariant() switch
        {
            "thin" => FontWeights.Thin,
            "extralight" => FontWeights.ExtraLight,
            "semilight" => FontWeights.SemiLight,
            "light" => FontWeights.Light,
            "normal" => FontWeights.Normal,
            "medium" => FontWeights.Medium,
            "semibold" => FontWeights.SemiBold,
            "bold" => FontWeights.Bold,
            "extrabold" => FontWeights.ExtraBold,
            "black" => FontWeights.Black,
            "extrablack" => FontWeights.ExtraBlack,
            _ => null,
        };
    }

    /// <summary>
    /// ConvertBack
    /// </summary>
    public object ConvertBack(object value, System.Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }
}
