/*
 * A user control that exposes a QueueStatisctic dependency property for its XAML. A static helper
 * turns values into display text.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Panel.UI
{
    public sealed partial class QueueStatistic : UserControl
    {
        /// <summary>
        /// The default is null, so bindings see null until a value is set.
        /// </summary>
        public static readonly DependencyProperty QueueStatiscticProperty =
            DependencyProperty.Register("QueueStatisctic", typeof(QueueStatisticItem), typeof(QueueStatistic), new PropertyMetadata(null));
        
        public QueueStatisticItem QueueStatisctic
        {
            get { return (QueueStatisticItem)GetValue(QueueStatiscticProperty); }
            set { SetValue(QueueStatiscticProperty, value); }
        }

        public QueueStatistic()
        {
            this.InitializeComponent();
        }

        public static string ValueOrNa(object value)
        {
            // hh is only the hours part, so days are dropped: 1 day 2:03:04 becomes "02:03:04".
            if (value is TimeSpan timeSpan)
            {
                // Format TimeSpan as "HH:mm:ss"
                return timeSpan.ToString(@"hh\:mm\:ss");
            }
            
            // A null value, or a null from ToString, shows "N/A".
            return value?.ToString() ?? "N/A";
        }
        
    }
}
