/*
 * A button that carries a FontAwesome icon value, which is None by default. How the icon is drawn
 * is left to the default style keyed to this type.
 */
using FontAwesome6;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Controls 
{
    public sealed class FontIconButton : Button
    {
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(nameof(Icon), typeof(EFontAwesomeIcon), typeof(FontIconButton), new PropertyMetadata(EFontAwesomeIcon.None));

        public FontIconButton()
        {
            // Without this key the base Button style would be applied, and Icon would have no
            // template to show it.
            DefaultStyleKey = typeof(FontIconButton);            
        }

        public EFontAwesomeIcon Icon
        {
            get => (EFontAwesomeIcon)GetValue(IconProperty);
            set => SetValue(IconProperty, value);            
        }
    }
}
