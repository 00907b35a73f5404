/*
 * Picks the list template for a recording item: the summary template when the item allows detail
 * and has a summary, otherwise the default.
 */
using _talraNo.Data.Util;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Recordings.UI;

public class RecordingItemTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// Both templates start unassigned and must be set before any item is templated.
    /// </summary>
    public DataTemplate DefaultItemTemplate { get; set; } = null!;
    public DataTemplate ItemWithSummaryTemplate { get; set; } = null!;

    protected override DataTemplate SelectTemplateCore(object item, DependencyObject container)
    {
        // Any item that is not a RecordingItem throws ArgumentException.
        if (item is not RecordingItem recordingItem)
            throw new ArgumentException("Wrong argument type.", nameof(item));

        return recordingItem.CanUseDetailedTemplate && !recordingItem.Summary.IsNullOrEmpty()
            ? ItemWithSummaryTemplate
            : DefaultItemTemplate;
    }
}
