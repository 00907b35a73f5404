using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Controls
{
    public class ComboBoxTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DropdownItemTemplate { get; set; }
        public DataTemplate SelectedItemTemplate { get; set; }

        /// <summary>
        /// A ComboBoxItem container means the item is shown in the open dropdown; any other
        /// container is the closed box showing the selection.
        /// </summary>
        protected override DataTemplate SelectTemplateCore(object item, DependencyObject container)
        {
            // Check if the container is a list item or the current selection
            if (container is ComboBoxItem)
            {
                return DropdownItemTemplate;
            }
            return SelectedItemTemplate;
        }
    }
}
