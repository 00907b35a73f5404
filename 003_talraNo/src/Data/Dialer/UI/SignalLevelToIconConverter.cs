/*
 * Maps a SignalLevel value to a FontAwesome signal icon for one-way XAML bindings, since
 * converting back throws.
 */
using _talraNo.Telephony;
using FontAwesome6;
using Microsoft.UI.Xaml.Data;
using System;


namespace _talraNo.Data.Dialer.UI
{
    public class SignalLevelToIconConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // A null or non-SignalLevel value fails this test, so the converter returns no icon
            // instead of throwing.
            if (value is SignalLevel)         
            {
                SignalLevel level = (SignalLevel)value;
                // Any enum value outside the four named levels falls to the discard arm and also
                // gets no icon.
                return level switch
                {
                    SignalLevel.None => EFontAwesomeIcon.Solid_SignalSlash,
                    SignalLevel.Poor => EFontAwesomeIcon.Solid_SignalWeak,
                    SignalLevel.Average => EFontAwesomeIcon.Solid_SignalFair,
                    SignalLevel.Good => EFontAwesomeIcon.Solid_SignalStrong,
                    _ => EFontAwesomeIcon.None,
                };
            }
            return EFontAwesomeIcon.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
