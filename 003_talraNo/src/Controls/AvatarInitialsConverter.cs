using System;
using System.Text.RegularExpressions;
using Microsoft.UI.Xaml.Data;

namespace _talraNo.Controls;

public partial class AvatarInitialsConverter : IValueConverter
{
    [GeneratedRegex(@"\s+")]
    private static partial Regex WhiteSpaces();

    /// <summary>
    /// Strips all whitespace and upper-cases the rest, e.g. "a b" becomes "AB"; non-string values
    /// pass through unchanged.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        return value is string str ? WhiteSpaces().Replace(str, string.Empty).ToUpper() : value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        // One-way binding only.
        throw new NotImplementedException();
    }
}
