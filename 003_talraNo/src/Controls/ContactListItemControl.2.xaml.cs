/*
 * Declares the bindable properties of a contact row and toggles the bound contact's selection when
 * the row is pressed. Each property is a dependency property, so markup can bind it, and
 * IsSelectable gates the press handler. The handler flips IsSelected on the grid's DataContext,
 * not on ContactItem.
 */
using Windows.Foundation;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using _talraNo.Data.Contacts;
using System.Windows.Input;

namespace _talraNo.Controls;

public sealed partial class ContactListItemControl
{


    public static readonly DependencyProperty ContactItemProperty = DependencyProperty.Register(nameof(ContactItem), typeof(ContactListItem), typeof(ContactListItemControl));

    public ContactListItem ContactItem
    {
        get => (ContactListItem)GetValue(ContactItemProperty);
        set => SetValue(ContactItemProperty, value);
    }

    /// <summary>
    /// Defaults to false, so presses are ignored until a parent sets it.
    /// </summary>
    public static readonly DependencyProperty IsSelectableProperty = DependencyProperty.Register(nameof(IsSelectable), typeof(bool), typeof(ContactListItemControl), new PropertyMetadata(false));

    public bool IsSelectable
    {
        get => (bool)GetValue(IsSelectableProperty);
        set => SetValue(IsSelectableProperty, value);
    }

    public static readonly DependencyProperty IsDelitableProperty = DependencyProperty.Register(nameof(IsDelitable), typeof(bool), typeof(ContactListItemControl), new PropertyMetadata(false));

    public bool IsDelitable
    {
        get => (bool)GetValue(IsDelitableProperty);
        set => SetValue(IsDelitableProperty, value);
    }

    public static readonly DependencyProperty DeleteCommandProperty = DependencyProperty.Register(nameof(DeleteCommand), typeof(ICommand), typeof(ContactListItemControl), new PropertyMetadata(null));
    public ICommand DeleteCommand
    {
        get => (ICommand)GetValue(DeleteCommandProperty);
        set => SetValue(DeleteCommandProperty, value);
    }

    public static readonly DependencyProperty DeleteCommandParametersProperty = DependencyProperty.Register(nameof(DeleteCommandParameters), typeof(object), typeof(ContactListItemControl), new PropertyMetadata(null));
    public object DeleteCommandParameters
    {
        get => GetValue(DeleteCommandParametersProperty);
        set => SetValue(DeleteCommandParametersProperty, value);
    }

    public ContactListItemControl()
    {
        // Builds the element tree declared in the markup; it must run before any named element is
        // used.
        this.InitializeComponent();
    }

    private void Grid_PointerPressed(object sender, PointerRoutedEventArgs e)
    {
        if (!IsSelectable)
        {
            return;
        }

        // Passing null gives a point relative to the window root; only the device type and button
        // state are read.
        var pointer = e.GetCurrentPoint(null);

        // Mouse presses count only with the left button; touch and pen always count. A right-click
        // leaves the selection unchanged and the event unhandled.
        if (pointer.PointerDeviceType == Microsoft.UI.Input.PointerDeviceType.Mouse && pointer.Properties.IsLeftButtonPressed || pointer.PointerDeviceType != Microsoft.UI.Input.PointerDeviceType.Mouse)
        {
            var grid = sender as Microsoft.UI.Xaml.Controls.Grid;
            // If the sender isn't a Grid or has no ContactListItem as its DataContext, nothing
            // changes and the event keeps routing.
            if (grid != null && grid.DataContext is ContactListItem item)
            {
                item.IsSelected = !item.IsSelected; // Toggle selection state
                e.Handled = true; // Mark the event as handled
            }
        }
    }
}
