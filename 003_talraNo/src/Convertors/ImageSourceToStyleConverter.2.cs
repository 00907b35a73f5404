using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;

namespace _talraNo.Convertors
{
    internal sealed class ImageSourceToStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Both styles must be set from XAML before any binding runs, otherwise every
            // conversion throws, even for a null value.
            if (SvgImageStyle == null || ImageStyle == null)
            {
                throw new ArgumentException("SvgImageStyle and ImageStyle must be set");
            }
            // A missing image falls back to the plain style rather than failing.
            if (value == null)
            {
                return ImageStyle;
            }
            var imageSource = value as ImageSource;
            if (!(value is ImageSource))
            {
                throw new ArgumentException("The argument is not ImageSource");
            }
            // Only SvgImageSource gets the SVG style; every other ImageSource, bitmaps included,
            // gets ImageStyle.
            if (!(imageSource is SvgImageSource))
            {
                return ImageStyle;
            }
            return SvgImageStyle;
        }

        /// <summary>
        /// One-way only; a two-way binding would throw here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }

        public Style SvgImageStyle { get; set; }
        public Style ImageStyle { get; set; }
    }
}
