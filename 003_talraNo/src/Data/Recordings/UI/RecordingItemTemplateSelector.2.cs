using _talraNo.Data.Recordings;
using _talraNo.Data.Util;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Recordings.UI
{
    public class RecordingItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultItemTemplate { get; set; }

        public DataTemplate ItemWithSummaryTemplate { get; set; }

        /// <summary>
        /// Only RecordingItem is accepted; any other item throws instead of falling back to a
        /// default.
        /// </summary>
        protected override DataTemplate SelectTemplateCore(object item, DependencyObject container)
        {
            if (item is not RecordingItem recordingItem)
            {
                throw new ArgumentException("Wrong argument type.", nameof(item));
            }

            // The summary template needs the detailed flag plus a non-null, non-empty summary;
            // otherwise the default is used.
            return recordingItem is { CanUseDetailedTemplate: true, Summary: { } summary } && !summary.IsNullOrEmpty() 
                ? ItemWithSummaryTemplate 
                : DefaultItemTemplate;
        }
    }
}
