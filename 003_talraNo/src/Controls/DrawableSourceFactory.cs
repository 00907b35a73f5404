/*
 * Chooses an IDrawableSource from whatever the caller has: an image path, initials, an icon, or
 * nothing. The path-and-initials overload tries a bitmap first, then initials, then the dummy
 * source.
 */
using _talraNo.Convertors;
using FontAwesome6;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;

namespace _talraNo.Controls
{
    public static class DrawableSourceFactory
    {
        public static IDrawableSource Create() 
            => new DummySource();

        public static IDrawableSource Create(string initials)
            => new InitialsSource(initials);

        public static IDrawableSource Create(EFontAwesomeIcon icon)
            => new IconDrawableSource(icon);

        public static IDrawableSource Create(string path, string initials)
        {
            // A null or empty path skips straight to the initials fallback.
            if (!String.IsNullOrEmpty(path))
            {
                BitmapImage imageSource = PathToBitmapConverter.ToBitmap(path);
                // If the converter returns null, this also falls through to initials.
                if (imageSource != null)
                    return new BitmapDrawableSource(imageSource);
            }

            if (!String.IsNullOrEmpty(initials))
                return DrawableSourceFactory.Create(initials);
            else
                return DrawableSourceFactory.Create();
        }
    }
}
