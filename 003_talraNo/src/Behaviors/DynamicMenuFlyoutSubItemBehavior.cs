/*
 * Fills a MenuFlyoutSubItem with plain MenuFlyoutItems built from the bound Items list. All items
 * share the bound Command, and each passes its own DataContext as the command parameter.
 * Property-changed callbacks push Items and Command into two one-slot replay subjects. Their
 * combined latest values are observed on the Main scheduler of the ISchedulerProvider resolved
 * from App, and shared through Publish/RefCount. The sub-item is rebuilt on each emission while
 * subscribed; subscribing happens on attach or load and stops on detach or unload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Controls;
using _talraNo.Data.Util;
using CommunityToolkit.WinUI.Behaviors;
using DynamicData;
using FontAwesome6;
using FontAwesome6.Fonts;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Behaviors;

public class DynamicMenuFlyoutSubItemBehavior : BehaviorBase<MenuFlyoutSubItem>
{
    public static readonly DependencyProperty ItemProperty =
        DependencyProperty.Register(nameof(Items), typeof(IList<DynamicMenuFlyoutItem>), typeof(DynamicMenuFlyoutSubItemBehavior),
            new PropertyMetadata(null, OnItemsPropertyChanged));

    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(DynamicMenuFlyoutSubItemBehavior),
            new PropertyMetadata(null, OnCommandPropertyChanged));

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

    private readonly IObservable<DynamicMenuFlyoutSet> _menuFlyOutStream;
    /// <summary>
    /// Each subject replays its last value, so a subscription made on load still gets the Items and
    /// Command set earlier.
    /// </summary>
    private readonly ReplaySubject<IList<DynamicMenuFlyoutItem>> _menuFlyoutItemsStream = new (1);
    private readonly ReplaySubject<ICommand> _menuFlyoutCommandStream = new (1);
    private readonly CompositeDisposable _subscriptions = new ();

    public DynamicMenuFlyoutSubItemBehavior()
    {
        var schedulerProvider = App.GetService<Data.Util.ISchedulerProvider>();
        // CombineLatest emits nothing until both Items and Command have a value, then emits again
        // whenever either changes.
        _menuFlyOutStream = _menuFlyoutItemsStream.CombineLatest(_menuFlyoutCommandStream,
            (menuItems, command) => new DynamicMenuFlyoutSet(menuItems, command))
            .ObserveOn(schedulerProvider.Main)
            .Publish()
            .RefCount();
    }

    public void NextItems(IList<DynamicMenuFlyoutItem> items) =>
        _menuFlyoutItemsStream.OnNext(items);

    public void NextCommand(ICommand command) =>
        _menuFlyoutCommandStream.OnNext(command);

    /// <summary>
    /// Called from both OnAttached and OnAssociatedObjectLoaded; subscribing replays the latest set
    /// and rebuilds the list.
    /// </summary>
    public void OnAssociatedObjectAttached()
    {
        _menuFlyOutStream
            .Subscribe(UpdateMenuList)
            .DisposeWith(_subscriptions);
    }

    private void UpdateMenuList(DynamicMenuFlyoutSet set)
    {
        // Skips emissions that arrive while no sub-item is attached.
        if (AssociatedObject == null)
        {
            return;
        }

        // Items with a null Icon get no icon, and the rest cast it to EFontAwesomeIcon. Each
        // item's DataContext serves as both its data context and the command parameter.
        var items = set.MenuList.Select(item =>
            new MenuFlyoutItem
            {
                DataContext = item.DataContext,
                Icon = item.Icon is not null 
                    ? new FontAwesome
                    {
                        Icon = (EFontAwesomeIcon)item.Icon 
                    } 
                    : null,
                Command = set.Command,
                CommandParameter = item.DataContext,
                Text = item.Text
            });

        // Clears before adding, so the list mirrors the latest set instead of growing.
        AssociatedObject.Items.Clear();
        AssociatedObject.Items.AddRange(items);
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        OnAssociatedObjectAttached();
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        _subscriptions.Clear();
    }

    protected override void OnAssociatedObjectLoaded()
    {
        base.OnAssociatedObjectLoaded();
        OnAssociatedObjectAttached();
    }

    protected override void OnAssociatedObjectUnloaded()
    {
        base.OnAssociatedObjectUnloaded();
        _subscriptions.Clear();
    }

    private static void OnItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not DynamicMenuFlyoutSubItemBehavior behavior)
        {
            return;
        }

        // Unhooks the old collection so its edits no longer refresh this sub-item.
        if (e.OldValue is ObservableCollection<DynamicMenuFlyoutItem> oldCollection)
        {
            oldCollection.CollectionChanged -= behavior.Items_CollectionChanged;
        }

        // Null empties the menu by pushing an empty list. A value that is not an IList of
        // DynamicMenuFlyoutItem is ignored.
        if (e.NewValue == null)
        {
            behavior.NextItems(System.Collections.Immutable.ImmutableList<DynamicMenuFlyoutItem>.Empty);
        }
        else if (e.NewValue is IList<DynamicMenuFlyoutItem> newItems)
        {
            // Only an ObservableCollection reports edits; other lists are read once, when set.
            if (e.NewValue is ObservableCollection<DynamicMenuFlyoutItem> observableCollection)
            {
                observableCollection.CollectionChanged += behavior.Items_CollectionChanged;
            }

            behavior.NextItems(newItems);
        }
    }

    /// <summary>
    /// Any add, remove or reset re-pushes the same list object, so the whole sub-item is rebuilt.
    /// </summary>
    private void Items_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (sender is not IList<DynamicMenuFlyoutItem> items)
        {
            return;
        }

        NextItems(items);
    }

    private static void OnCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not DynamicMenuFlyoutSubItemBehavior behavior)
        {
            return;
        }

        // Null or a non-ICommand value is not forwarded, so the previous command stays in the
        // combined stream.
        if (e.NewValue is not ICommand command)
        {
            return;
        }

        behavior.NextCommand(command);
    }
}
