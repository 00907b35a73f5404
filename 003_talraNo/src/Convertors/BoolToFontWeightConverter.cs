/*
 * Converts a bool into a font weight for one-way XAML bindings, using the optional converter
 * parameter to choose the weight for true. False always gives Normal.
 */
using Windows.UI.Text;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml.Data;

namespace _talraNo.Convertors;

/// <summary>
/// Converts a bool to a FontWeight where true yields FontWeights.Bold and false yields FontWeights.Normal
/// </summary>
sealed class BoolToFontWeightConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        if (value is bool boolValue)
        {
            // A string parameter names the weight to use for true. It is ignored when the value is
            // false.
            if (parameter is string boldness)
            {
                // Unrecognised names fall back to Bold. For example, "Heavy" makes Parse return
                // null, so true still renders Bold.
                return boolValue
                    ? Parse(boldness) ?? FontWeights.Bold
                    : FontWeights.Normal;
            }

            return boolValue
                ? FontWeights.Bold
                : FontWeights.Normal;
        }

        // Any non-bool value, including null, is rejected rather than mapped to a default weight.
        throw new ArgumentException($"Bool value only supported", nameof(value));
    }

    private static FontWeight? Parse(string boldness)
    {
        // Matching ignores case because of ToLowerInvariant, so "SemiBold" and "SEMIBOLD" both
        // yield SemiBold. Any name outside this table returns null so the caller can choose its
        // fallback.
        return boldness.ToLowerInvariant() switch
        {
            "thin"       => FontWeights.Thin,
            "extralight" => FontWeights.ExtraLight,
            "semilight"  => FontWeights.SemiLight,
            "light"      => FontWeights.Light,
            "normal"     => FontWeights.Normal,
            "medium"     => FontWeights.Medium,
            "semibold"   => FontWeights.SemiBold,
            "bold"       => FontWeights.Bold,
            "extrabold"  => FontWeights.ExtraBold,
            "black"      => FontWeights.Black,
            "extrablack" => FontWeights.ExtraBlack,
            _            => null
        };
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        // Only bool-to-weight conversion is supported, so two-way bindings through this converter
        // throw.
        throw new NotImplementedException();
    }
}
