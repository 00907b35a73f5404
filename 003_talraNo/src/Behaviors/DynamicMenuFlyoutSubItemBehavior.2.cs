/*
 * Fills a MenuFlyoutSubItem with MenuFlyoutItems built from the bound Items list and keeps the two
 * in step. Each change of Items, and each CollectionChanged of an ObservableCollection bound to
 * it, clears the sub-item and rebuilds every entry from the current list. The bound Command goes
 * to every built entry with the item's DataContext as parameter, and a later change of Command is
 * pushed to the entries that already exist.
 */
using CommunityToolkit.WinUI.UI.Behaviors;
using DynamicData;
using FontAwesome6.Fonts;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace _talraNo.Behaviors;

public class DynamicMenuFlyoutSubItemBehavior : BehaviorBase<MenuFlyoutSubItem>
{
    /// <summary>
    /// Registered under the name Items; its change callback moves the CollectionChanged
    /// subscription from the old collection to the new one.
    /// </summary>
    public static readonly DependencyProperty ItemProperty = DependencyProperty.Register
    (
        nameof(Items), typeof(IList<DynamicMenuFlyoutItem>), typeof(DynamicMenuFlyoutSubItemBehavior), new PropertyMetadata(default, OnItemsPropertyChanged)
    );

    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register
    (
        nameof(Command), typeof(ICommand), typeof(DynamicMenuFlyoutSubItemBehavior), new PropertyMetadata(default, OnCommandPropertyChanged)
    );

    public IList<DynamicMenuFlyoutItem> Items
    {
        get => (IList<DynamicMenuFlyoutItem>)GetValue(ItemProperty);
        set => SetValue(ItemProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    /// <summary>
    /// Items may have been set before attaching, when the rebuild returned early for lack of an
    /// AssociatedObject, so the list is built here.
    /// </summary>
    protected override void OnAttached()
    {
        base.OnAttached();

        if (Items != null)
        {
            OnItemsChanged(Items);
        }
    }

    private void OnItemsChanged(IList<DynamicMenuFlyoutItem> items)
    {
        if (AssociatedObject == null)
        {
            return;
        }

        // Lazy projection that AddRange enumerates after Clear; an item whose Icon is null gets no
        // icon element.
        var menuItems = items
            .Select(item => new MenuFlyoutItem
            {
                Command = Command,
                CommandParameter = item.DataContext,
                DataContext = item.DataContext,
                Icon = item.Icon != null ? new FontAwesome { Icon = item.Icon.Value } : null,
                Text = item.Text
            });

        // Clearing first means a rebuild replaces every entry, including any entries not built by
        // this behavior.
        AssociatedObject.Items.Clear();
        AssociatedObject.Items.AddRange(menuItems);
    }

    private static void OnItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not DynamicMenuFlyoutSubItemBehavior behavior)
        {
            return;
        }

        if (e.OldValue is ObservableCollection<DynamicMenuFlyoutItem> oldItems)
        {
            oldItems.CollectionChanged -= behavior.Items_CollectionChanged;
        }

        // A null list empties the menu by rebuilding from an empty list.
        if (e.NewValue == null)
        {
            behavior.OnItemsChanged(ImmutableList<DynamicMenuFlyoutItem>.Empty);
            return;
        }

        if (e.NewValue is IList<DynamicMenuFlyoutItem> items)
        {
            // Only ObservableCollection instances are watched; other lists are read once, so later
            // edits to them appear only when Items is set again.
            if (e.NewValue is ObservableCollection<DynamicMenuFlyoutItem> newItems)
            {
                newItems.CollectionChanged += behavior.Items_CollectionChanged;
            }

            behavior.OnItemsChanged(items);
        }
    }

    private static void OnCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not DynamicMenuFlyoutSubItemBehavior behavior)
        {
            return;
        }

        if (behavior.AssociatedObject == null)
        {
            return;
        }

        // A null command is ignored, so existing entries keep the previous command.
        if (e.NewValue is not ICommand command)
        {
            return;
        }

        foreach (var item in behavior.AssociatedObject.Items)
        {
            if (item is MenuFlyoutItem menuItem)
            {
                menuItem.Command = command;
            }
        }
    }

    private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (sender is IList<DynamicMenuFlyoutItem> items)
        {
            OnItemsChanged(items);
        }
    }
}
