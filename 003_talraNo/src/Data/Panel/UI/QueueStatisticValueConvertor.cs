/*
 * A binding converter that formats values with the same rules as QueueStatistic.ValueOrNa.
 */
using Microsoft.UI.Xaml.Data;

namespace _talraNo.Data.Panel.UI;

public class QueueStatisticValueConvertor : IValueConverter
{
    public  object Convert(object value, Type targetType, object parameter, string language)
    {
        if (value is TimeSpan timeSpan)
        {
            // Format TimeSpan as "HH:mm:ss"
            return timeSpan.ToString(@"hh\:mm\:ss");
        }
    
        return value?.ToString() ?? "N/A";
    }

    /// <summary>
    /// Only one-way bindings can use this converter.
    /// </summary>
    public  object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotSupportedException();
    }
}
