/*
 * Renders a HotKeySetting as its modifiers, a plus sign and its key, each in its enum's ToString
 * text. Anything else gives an empty string.
 */
using _talraNo.Data.Settings;
using Microsoft.UI.Xaml.Data;
using System;

namespace _talraNo.Convertors;

public class KeysToStringConvertor : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        if (value is HotKeySetting setting)
        {
            string res = $"{setting.KeyModifiers} + {setting.Key}";
            return res;
        }

        return string.Empty;
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }
}
