/*
 * A WinUI user control that exposes a bindable collection of contact number items and a search
 * string, and copies the search box's text into that string each time it changes.
 */
using System.Collections.ObjectModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Contacts.UI;

public sealed partial class NumberSelectorControl : UserControl
{
    public ObservableCollection<ContactNumberItem> Items
    {
        get => (ObservableCollection<ContactNumberItem>)GetValue(ItemProperty);
        set => SetValue(ItemProperty, value);
    }
    
    /// <summary>
    /// Defaults to null, so Items stays null until a caller or binding assigns a collection.
    /// </summary>
    public static readonly DependencyProperty ItemProperty = DependencyProperty.Register(
        nameof(Items),
        typeof(ObservableCollection<ContactNumberItem>),
        typeof(NumberSelectorControl),
        new PropertyMetadata(null)
    );

    public string SearchText
    {
        get => (string)GetValue(SearchTextProperty);
        set => SetValue(SearchTextProperty, value);
    }

    /// <summary>
    /// Starts as an empty string, matching an untouched search box.
    /// </summary>
    public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register(
        nameof(SearchText),
        typeof(string),
        typeof(NumberSelectorControl),
        new PropertyMetadata(string.Empty)
    );
    
    public NumberSelectorControl()
    {
        InitializeComponent();
    }

    private void ContactsItemSource_ItemClick(object sender, ItemClickEventArgs e)
    {
        
    }

    private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Writing through the dependency property lets any binding on SearchText see each edit.
        SearchText = SearchTextBox.Text;
    }
}
