/*
 * Button carrying a Font Awesome icon value as a bindable dependency property, for its default
 * style to render.
 */
using FontAwesome6;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Controls;

public sealed class FontIconButton : Button
{
    public static readonly DependencyProperty IconProperty =
        DependencyProperty.Register(
            nameof(Icon),
            typeof(EFontAwesomeIcon),
            typeof(FontIconButton),
            new PropertyMetadata(default(EFontAwesomeIcon))
        );

    public FontIconButton()
    {
        // Selects the style keyed by FontIconButton instead of the inherited Button style.
        DefaultStyleKey = typeof(FontIconButton);
    }

    public EFontAwesomeIcon Icon {
        get => (EFontAwesomeIcon)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }
}
