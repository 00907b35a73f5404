using _talraNo.Data.Util;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Globalization;

/// <summary>
/// Uid names the resource whose Text the element shows (a TextBlock's text, a dialog's title), read through the
/// app's ILocalizationService as the TranslateConvertor reads its keys.
/// </summary>
public sealed class Translate : DependencyObject
{
    public static readonly DependencyProperty UidProperty =
        DependencyProperty.RegisterAttached("Uid", typeof(string), typeof(Translate), new PropertyMetadata(null, OnUidChanged));

    public static string GetUid(DependencyObject element) => (string)element.GetValue(UidProperty);

    public static void SetUid(DependencyObject element, string value) => element.SetValue(UidProperty, value);

    private static void OnUidChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
    {
        var text = App.GetService<ILocalizationService>().GetString($"{args.NewValue}/Text");
        switch (element)
        {
            case TextBlock textBlock:
                textBlock.Text = text;
                break;
            case ContentDialog dialog:
                dialog.Title = text;
                break;
        }
    }
}
