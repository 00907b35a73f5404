/*
 * A user control that shows one ContactListItem and, when selection is enabled, changes that
 * item's IsSelected value on a press. Dependency properties let XAML bind the item, turn selection
 * on, choose two- or three-state selection, and supply a delete flag, command and parameter. The
 * press handler reads the item from the sender's DataContext, not from ContactItem.
 */
namespace _talraNo.Controls;

using System.Windows.Input;
using Data.Contacts;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

public sealed partial class ContactListItemControl : UserControl
{
    /// <summary>
    /// Registered without metadata, so the value stays null until a binding or caller sets it.
    /// </summary>
    public static readonly DependencyProperty ContactItemProperty = DependencyProperty.Register(
        nameof(ContactItem),
        typeof(ContactListItem),
        typeof(ContactListItemControl),
        null);

    public ContactListItem ContactItem
        {
            get => (ContactListItem)GetValue(ContactItemProperty);
            set => SetValue(ContactItemProperty, value);
        }
    
    private void Grid_PointerPressed(object sender, PointerRoutedEventArgs e)
    {
        // Checked on this control before the pointer is read; the sender's own flag is checked
        // again below.
        if (!IsSelectable)
        {
            return;
        }

        var point = e.GetCurrentPoint(null);

        // Because && binds tighter than ||, a mouse press counts only with the left button down,
        // while touch and pen presses always pass.
        if (point.PointerDeviceType == PointerDeviceType.Mouse && point.Properties.IsLeftButtonPressed ||
            point.PointerDeviceType != PointerDeviceType.Mouse)
        {
            // Nothing changes unless the sender is this control type and its DataContext is a
            // ContactListItem.
            if (sender is ContactListItemControl listItem)
            {
                if ( listItem.DataContext is ContactListItem item )
                    if (listItem.IsSelectable)
                    {
                        // In three-state mode the value cycles false to true, true to null, then
                        // null to false. In two-state mode a null value stays null, and true and
                        // false swap.
                        if (listItem.IsThreeStateSelection)
                        {
                            // Three state button is presented as a Checkbox component so we set value manually
                            if ( item.IsSelected == null )
                            {
                                item.IsSelected = false;
                            } else if ( item.IsSelected == true )
                            {
                                item.IsSelected = null;
                            }
                            else
                            {
                                item.IsSelected = true;
                            }
                        }
                        else
                        {
                            // Just flip the value
                            item.IsSelected = item.IsSelected == null? null: !item.IsSelected;
                        }
                        
                        // Marked handled only after a value changed, so ignored presses keep
                        // routing to parent elements.
                        e.Handled = true;
                    }
            }
        }
    }

    public ContactListItemControl()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Defaults to false, so presses change nothing until a binding or caller turns selection on.
    /// </summary>
    public static readonly DependencyProperty IsSelectableProperty = DependencyProperty.Register(
        nameof(IsSelectable),
        typeof(bool),
        typeof(ContactListItemControl),
        new PropertyMetadata(false));

    public bool IsSelectable
    {
        get => (bool)GetValue(IsSelectableProperty);
        set => SetValue(IsSelectableProperty, value);
    }


    /// <summary>
    /// Defaults to false, which gives the plain true/false swap instead of the three-state cycle.
    /// </summary>
    public static readonly DependencyProperty IsThreeStateSelectionProperty = DependencyProperty.Register(
        nameof(IsThreeStateSelection),
        typeof(bool),
        typeof(ContactListItemControl),
        new PropertyMetadata(false));

    public bool IsThreeStateSelection
    {
        get => (bool)GetValue(IsThreeStateSelectionProperty);
        set => SetValue(IsThreeStateSelectionProperty, value);
    }

    public static readonly DependencyProperty IsDelitableProperty = DependencyProperty.Register(
        nameof(IsDelitable),
        typeof(bool),
        typeof(ContactListItemControl),
        new PropertyMetadata(false));
    

    public bool IsDelitable
    {
        get => (bool)GetValue(IsDelitableProperty);
        set => SetValue(IsDelitableProperty, value);
    }
    
    
    /// <summary>
    /// Defaults to null and is meant to be paired with DeleteCommandParameters, which holds the
    /// argument for the command.
    /// </summary>
    public static readonly DependencyProperty DeleteCommandProperty = DependencyProperty.Register(
        nameof(DeleteCommand),
        typeof(ICommand),
        typeof(ContactListItemControl),
        new PropertyMetadata(null));

    public ICommand DeleteCommand
    {
        get => (ICommand)GetValue(DeleteCommandProperty);
        set => SetValue(DeleteCommandProperty, value);
    }
    
    public static readonly DependencyProperty DeleteCommandParametersProperty = DependencyProperty.Register(
        nameof(DeleteCommandParameters),
        typeof(object),
        typeof(ContactListItemControl),
        new PropertyMetadata(null));

    public object DeleteCommandParameters
    {
        get => GetValue(DeleteCommandParametersProperty);
        set => SetValue(DeleteCommandParametersProperty, value);
    }
}
