/*
 * Maps a bool to one of four grid layout values, chosen by the string converter parameter, for
 * one-way XAML bindings.
 */
using System;
using Microsoft.UI.Xaml.Data;

namespace _talraNo.Data.Panel.UI.Converters
{
    /// <summary>
    /// Converts bool value into 'MaxWidth', 'Column', 'Row' or 'RowSpan' depending on 'Param' value.
    ///
    /// true -> Column="1"; MaxWidth="280" 
    /// false -> Column="0"; MaxWidth="inf" 
    /// </summary>
    public sealed class BoolToGridParametersConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            var boolVal = value switch
            {
                bool b => b,
                _ => throw new ArgumentException("Wrong value type.", nameof(value))
            };

            if (parameter is not string param)
            {
                throw new ArgumentException("Wrong parameter type.", nameof(parameter));
            }

            // The object cast keeps the switch typed as object. Without it the arms would share
            // the type double, and Column, Row and RowSpan would box as doubles instead of ints.
            // For example, true with "Row" gives 1 and false gives 2; any other parameter throws.
            return param switch
            {
                "MaxWidth" => (object)(boolVal ? 280d : double.MaxValue),
                "Column" => boolVal ? 1 : 0,
                "Row" => boolVal ? 1 : 2,
                "RowSpan" => boolVal ? 3 : 1,
                _ => throw new ArgumentOutOfRangeException(nameof(parameter))
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotSupportedException();
        }
    }
}
