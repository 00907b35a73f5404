using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace _talraNo;

/// <summary>
/// Visible for a null or empty string, Collapsed otherwise (StringVisibilityConverter the other way round).
/// </summary>
public sealed class InvertedStringVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language) =>
        string.IsNullOrEmpty(value as string) ? Visibility.Visible : Visibility.Collapsed;

    public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
}
