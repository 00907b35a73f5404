using FontAwesome6;
using FontAwesome6.Extensions;
using FontAwesome6.Fonts.Extensions;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace _talraNo.Controls
{
    /// <summary>
    /// FontIcon that sets its font family and glyph from a Font Awesome icon value.
    /// </summary>
    public class FaIcon : FontIcon
    {
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(
                "Icon",
                typeof(EFontAwesomeIcon),
                typeof(FaIcon),
                new PropertyMetadata(EFontAwesomeIcon.None, OnIconChanged)
            );

        public EFontAwesomeIcon Icon
        {
            get { return (EFontAwesomeIcon)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        private static void OnIconChanged(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e
        )
        {
            var faIcon = (FontIcon)dependencyObject;

            var icon = (EFontAwesomeIcon)e.NewValue;
            // None and duotone icons leave the glyph and font unchanged, so any earlier icon stays
            // visible.
            if (icon != EFontAwesomeIcon.None && !icon.IsDuotone())
            {
                var iconSource = FaIconSource.Load();

                var faStyle = icon.GetStyle();
                // Throws when the icon's style has no loaded font; only Solid and Light are
                // registered.
                var fontFamily = iconSource.GetFontFamily(faStyle);

                var unicode = icon.GetUnicode();
                faIcon.SetValue(FontFamilyProperty, fontFamily);
                faIcon.SetValue(GlyphProperty, unicode);
            }
        }
    }
}
