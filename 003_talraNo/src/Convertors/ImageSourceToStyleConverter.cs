/*
 * Picks one of two XAML styles depending on whether an image source is an SvgImageSource. Both
 * styles must be assigned, usually as properties in XAML, or every conversion throws.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;

namespace _talraNo.Convertors;

sealed class ImageSourceToStyleConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        if(SvgImageStyle == null || ImageStyle == null) throw new ArgumentException("SvgImageStyle and ImageStyle must be set");
        // A missing image gets the raster style instead of failing.
        if(value == null) return ImageStyle;
        if (value is not ImageSource imageSource) throw new ArgumentException("The argument is not ImageSource");
        if(imageSource is SvgImageSource) return SvgImageStyle;
        return ImageStyle;

    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }

    public Style SvgImageStyle { set; get; }
    public Style ImageStyle { set; get; }
}
