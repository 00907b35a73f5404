/*
 * Turns a file path string into a BitmapImage and reuses images through a static cache keyed by
 * path, so repeated bindings to one file share an instance. ToBitmap does the work for Convert and
 * can also be called directly. ClearCache empties the cache shared by every instance.
 */
using System;
using _talraNo.Data.Util;
using CommunityToolkit.WinUI.Helpers;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media.Imaging;

namespace _talraNo.Convertors
{
    public class PathToBitmapConverter : IValueConverter
    {
        /// <summary>
        /// Shared across all instances, keyed by file path.
        /// </summary>
        private static readonly MemCache<BitmapImage> cache = new("Bitmaps cache");

        public static void ClearCache()
        {
            cache.Clear();
        }

        public static BitmapImage? ToBitmap(string? path)
        {
            // Empty or invalid paths return null before the cache is touched, so they are never
            // stored.
            if (!string.IsNullOrEmpty(path) && StorageFileHelper.IsFilePathValid(path))
            {
                // A cached null entry counts as a miss and gets replaced.
                if (cache.TryGet(path, out var img) && img != null)
                    return img;

                var bmpImage = new BitmapImage(new Uri(path));
                cache.Set(path, bmpImage);

                return bmpImage;
            }

            return null;
        }

        public object? Convert(object? value, Type? targetType, object parameter, string language)
        {
            return value is string path ? ToBitmap(path) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
