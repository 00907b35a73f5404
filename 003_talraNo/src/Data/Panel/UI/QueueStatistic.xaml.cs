/*
 * Shows a queue statistic item in a user control. The item is held in a dependency property so
 * markup can bind to it. A static helper and a binding converter format values the same way:
 * TimeSpans as hours, minutes and seconds, null as "N/A", and anything else through ToString.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using System;

   namespace _talraNo.Data.Panel.UI;
   
   public sealed partial class QueueStatistic : UserControl
   {
       /// <summary>
       /// The registered name "QueueStatisctic" matches the CLR property exactly, so bindings by
       /// name resolve to it. The default value is null.
       /// </summary>
       public static readonly DependencyProperty QueueStatiscticProperty = DependencyProperty.Register("QueueStatisctic", typeof(QueueStatisticItem), typeof(QueueStatistic), new PropertyMetadata(null));

       public QueueStatisticItem QueueStatisctic
        {
            get { return (QueueStatisticItem)GetValue(QueueStatiscticProperty); }
            set { SetValue(QueueStatiscticProperty, value); }
        }
   
       public QueueStatistic()
       {
           InitializeComponent();
       }

       static public string ValueOrNa(object value)
       {
            // A TimeSpan of 1 day 2:03:04 gives "02:03:04", because "hh" is only the hours
            // component and days are dropped. A null value yields "N/A".
            return value is TimeSpan ts ? ts.ToString(@"hh\:mm\:ss") : value?.ToString() ?? "N/A";

       }
   }
   public class QueueStatisticValueConvertor : IValueConverter {
          public object Convert(object? value, Type targetType, object? parameter, string language)

          {
              return value is TimeSpan ts ? ts.ToString(@"hh\:mm\:ss") : value?.ToString() ?? "N/A";
          }

          public object ConvertBack(object value, Type targetType, object parameter, string language) {
              // Conversion is one-way, so a TwoWay binding that writes back through this converter
              // throws.
              throw new NotSupportedException();
          }

      }
