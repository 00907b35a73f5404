// Stand-in for FontAwesome6.Fonts.WinUI (not served): an icon element showing the icon's glyph code in the font set on
// it (or the one FontAwesomeFonts was told of); the font files themselves are not shipped.
using FontAwesome6.Fonts.Extensions;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace FontAwesome6.Fonts;

public static class FontAwesomeFonts
{
    /// <summary>The folder the app keeps its Font Awesome font files in.</summary>
    public static Uri FontsFolder { get; private set; }

    public static void LoadAllStyles(Uri baseUri) => FontsFolder = baseUri;
}

public partial class FontAwesome : FontIcon
{
    public static readonly DependencyProperty IconProperty =
        DependencyProperty.Register(nameof(Icon), typeof(EFontAwesomeIcon), typeof(FontAwesome), new PropertyMetadata(EFontAwesomeIcon.None, OnIconChanged));

    public EFontAwesomeIcon Icon
    {
        get => (EFontAwesomeIcon)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    private static void OnIconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((FontAwesome)d).Glyph = ((EFontAwesomeIcon)e.NewValue).GetUnicode();
}
