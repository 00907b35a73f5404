/*
 * Renders a HotKeySetting as its KeyModifiers and Key joined by " + ", using each value's default
 * string form. Any other input, null included, gives an empty string.
 */
using System;
using _talraNo.Data.Settings;
using Microsoft.UI.Xaml.Data;

namespace _talraNo.Convertors
{
    public class KeysToStringConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return value is HotKeySetting setting ? $"{setting.KeyModifiers} + {setting.Key}" : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
