using FontAwesome6;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.IO;

namespace _talraNo.Controls
{
    /// <summary>
    /// Process-wide cache of Font Awesome font families keyed by style, built once on first use.
    /// </summary>
    public class FaIconSource
    {
        private const string FONTS_PATH = "ms-appx:///Assets/Fonts/";
        private readonly Dictionary<EFontAwesomeStyle, FontFamily> _fonts;

        public static FaIconSource Load()
        {
            return _instance.Value;
        }

        private FaIconSource(Dictionary<EFontAwesomeStyle, FontFamily> fonts)
        {
            _fonts = fonts;
        }

        public FontFamily GetFontFamily(EFontAwesomeStyle style)
        {
            if (_fonts.TryGetValue(style, out FontFamily? fontFamily))
            {
                return fontFamily;
            }

            // Any style other than Solid or Light ends up here.
            throw new System.Exception(
                $"Couldn't find FontFamily for {style}. Please load the font file for {style}."
            );
        }

        private static readonly Lazy<FaIconSource> _instance = new(() =>
        {
            // The fragment after '#' selects the family name inside the font file; both files
            // share one family and differ only by weight.
            var fontFamilySolid = new FontFamily(
                $"{Path.Combine(FONTS_PATH, "fa-solid-900.ttf")}#Font Awesome 6 Pro"
            );
            var fontFamilyLight = new FontFamily(
                $"{Path.Combine(FONTS_PATH, "fa-light-300.ttf")}#Font Awesome 6 Pro"
            );

            var fontFamilies = new Dictionary<EFontAwesomeStyle, FontFamily>
            {
                { EFontAwesomeStyle.Solid, fontFamilySolid },
                { EFontAwesomeStyle.Light, fontFamilyLight },
            };

            return new FaIconSource(fontFamilies);
        }, false);
    }
}
