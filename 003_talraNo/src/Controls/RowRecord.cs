using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Controls;

/// <summary>
/// One row of a settings or details page: its content, or the Text it is given.
/// </summary>
public sealed class RowRecord : ContentControl
{
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(RowRecord),
            new PropertyMetadata(null, (d, e) => ((RowRecord)d).Content = e.NewValue));

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
}
