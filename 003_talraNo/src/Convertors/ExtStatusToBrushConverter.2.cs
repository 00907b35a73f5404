/*
 * Maps an ExtensionStatusType to a Brush for XAML bindings by looking up a named brush in the
 * app's merged Generic.xaml resource dictionary. Any miss along the way returns null rather than
 * throwing: a value that is not a status, the dictionary not being merged, an unmapped status, an
 * absent key, or a resource that is not a Brush. Converting back is not supported.
 */
using System;
using System.Linq;
using _talraNo.Data.Extensions;
using _talraNo.Data.Util;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;

namespace _talraNo.Convertors
{
    internal class ExtStatusToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Matched by Uri equality against each merged dictionary's Source, so Generic.xaml must be
        /// merged under exactly this URI.
        /// </summary>
        private static readonly Uri _genericRes = new("ms-resource:///Files/Themes/Generic.xaml");

        public object? Convert(object value, Type targetType, object parameter, string language)
        {
            if (value is ExtensionStatusType type)
            {
                var rd = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x =>
                    x.Source == _genericRes);

                if (rd == null)
                    return null;

                // Ringing uses a blinking red brush and Busy a plain busy brush. Any other value,
                // such as an integer cast to the enum, falls to null.
                string? resStr = type switch
                {
                    ExtensionStatusType.Unknown => "UnknownFwProfileBrush",
                    ExtensionStatusType.Available => "AvailableFwProfileBrush",
                    ExtensionStatusType.Away => "AwayFwProfileBrush",
                    ExtensionStatusType.Dnd => "DndFwProfileBrush",
                    ExtensionStatusType.CustomAvailable => "CustomAvailableProfileBrush",
                    ExtensionStatusType.CustomAway => "CustomAwayFwProfileBrush",
                    ExtensionStatusType.Busy => "BusyBrush",
                    ExtensionStatusType.Ringing => "BlinkingRedBrush",
                    _ => null
                };

                if (resStr == null)
                    return null;

                if (rd.TryGetValue(resStr, out object brush))
                    if (brush is Brush)
                        return brush;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
