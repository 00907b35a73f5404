using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using CommunityToolkit.WinUI.Behaviors;
using DynamicData;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.Xaml.Interactivity;
using Windows.Foundation;
using _talraNo.Behaviors.DynamicMenu;
using _talraNo.Controls;
using _talraNo.Data.Util;
using _talraNo.UI;
using FontAwesome6;

namespace _talraNo.Behaviors;

public record DynamicMenuFlyoutSet(IList<DynamicMenuFlyoutItem> MenuList, System.Windows.Input.ICommand Command);

/// <summary>
/// StaticItems is the XAML content property, so items written inside the behavior element become
/// the fixed entries placed above the dynamic ones.
/// </summary>
[ContentProperty(Name = nameof(StaticItems))]
public sealed class DynamicMenuBehavior : BehaviorBase<FrameworkElement>
{
    /// <summary>
    /// The change callback pushes each new source into the subject, so an open menu rebuilds from
    /// the new source without reopening.
    /// </summary>
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
        nameof(ItemsSource),
        typeof(IDynamicMenuItemsSource),
        typeof(DynamicMenuBehavior),
        new PropertyMetadata(default(IDynamicMenuItemsSource),
                             (sender, args) =>
                             {
                                 ((DynamicMenuBehavior)sender)._itemsSourceSubj.OnNext((IDynamicMenuItemsSource)args.NewValue);
                             }));

    public IDynamicMenuItemsSource ItemsSource
    {
        get => (IDynamicMenuItemsSource)this.GetValue(ItemsSourceProperty);
        set => this.SetValue(ItemsSourceProperty, value);
    }

    public class ItemsList : List<MenuFlyoutItemBase>
    {
        public ItemsList() { }
    }

    public static readonly DependencyProperty StaticItemsProperty = DependencyProperty.Register(
        nameof(StaticItems),
        typeof(ItemsList),
        typeof(DynamicMenuBehavior),
        new PropertyMetadata(new ItemsList()));

    public ItemsList StaticItems
    {
        get => (ItemsList)this.GetValue(StaticItemsProperty);
        set => this.SetValue(StaticItemsProperty, value);
    }

    public DynamicMenuBehavior()
    {
        this.SetValue(StaticItemsProperty, new ItemsList());
    }

    public static readonly DependencyProperty DynamicMenuTypeProperty = DependencyProperty.Register(
        nameof(DynamicMenuType),
        typeof(DynamicMenuType),
        typeof(DynamicMenuBehavior),
        new PropertyMetadata(DynamicMenuType.ContextMenu));

    public DynamicMenuType DynamicMenuType
    {
        get => (DynamicMenuType)this.GetValue(DynamicMenuTypeProperty);
        set => this.SetValue(DynamicMenuTypeProperty, value);
    }

    /// <summary>
    /// Starts with null so subscribers get a value at once; a null source hides the menu instead of
    /// leaving stale items.
    /// </summary>
    private readonly BehaviorSubject<IDynamicMenuItemsSource?> _itemsSourceSubj = new(null);
    private readonly CompositeDisposable _subscriptions = new();

    /// <summary>
    /// The flyout is built once per attach, and its subscriptions live until OnDetaching clears
    /// them.
    /// </summary>
    protected override void OnAttached()
    {
        switch (this.DynamicMenuType)
        {
            // A context menu is opened by the platform on right-click or context key, so no
            // pointer handling is needed here.
            case DynamicMenuType.ContextMenu
                when this.AssociatedObject is UIElement uiAssocObj:
                uiAssocObj.ContextFlyout = CreateMenu();
                break;
            // An attached flyout does not open by itself; any pointer press on the element shows
            // it.
            case DynamicMenuType.AttachedMenu:
                FlyoutBase.SetAttachedFlyout(this.AssociatedObject, CreateMenu());
                Observable.FromEvent<PointerEventHandler, Unit>(
                              getArgs => (_, _) => getArgs(Unit.Default),
                              x => this.AssociatedObject.PointerPressed += x,
                              x => this.AssociatedObject.PointerPressed -= x)
                          .Subscribe(_ => FlyoutBase.ShowAttachedFlyout(this.AssociatedObject))
                          .DisposeWith(_subscriptions);
                break;
            default:
                throw new ArgumentException($"Unknown value of {nameof(DynamicMenuType)} - {this.DynamicMenuType}");
        }
    }

    /// <summary>
    /// Subscriptions are cleared first so no rebuild or show can fire while the flyout is being
    /// removed.
    /// </summary>
    protected override void OnDetaching()
    {
        _subscriptions.Clear();

        switch (this.DynamicMenuType)
        {
            case DynamicMenuType.ContextMenu
                when this.AssociatedObject is UIElement uiAssocObj:
                uiAssocObj.ContextFlyout = null;
                break;
            case DynamicMenuType.AttachedMenu:
                FlyoutBase.SetAttachedFlyout(this.AssociatedObject, null);
                break;
            default:
                throw new ArgumentException($"Unknown value of {nameof(DynamicMenuType)} - {this.DynamicMenuType}");
        }
    }

    /// <summary>
    /// Items are rebuilt on every Opening, and the work is cancelled on Closing through SwitchMap,
    /// so a closed menu ignores later source changes.
    /// </summary>
    private MenuFlyout CreateMenu()
    {
        var menu = new MenuFlyout();
        CreateMenuStateStream(menu)
            .Where(state => state is MenuState.Opening or MenuState.Closing)
            .SwitchMap(state =>
            {
                if (state == MenuState.Closing)
                    return Observable.Empty<Unit>();
                
                return _itemsSourceSubj
                       .SwitchMap(itemsSource =>
                       {
                           if (itemsSource is null)
                           {
                               menu.Hide();
                               return Observable.Empty<Unit>();
                           }

                           // Only the first snapshot of the items stream is taken per opening or
                           // source change; later emissions from the same source do not update an
                           // open menu.
                           return itemsSource
                                  .GetItemsStream()
                                  .Take(1)
                                  .SingleAsync()
                                  .Do(items => AdaptItems(menu, items, StaticItems))
                                  .SelectUnit();
                       });

             })
             .Subscribe()
             .DisposeWith(_subscriptions);
        
        return menu;
    }

    /// <summary>
    /// Clearing first keeps repeated openings from piling up duplicates; static items always come
    /// before dynamic ones.
    /// </summary>
    private static void AdaptItems(MenuFlyout menu, ReadOnlyList<DynamicMenuItem> items, ItemsList staticItems)
    {
        menu.Items.Clear();

        if (staticItems is not null && staticItems.IsNotEmpty())
            menu.Items.AddRange(staticItems);

        AdaptItems(menu.Items, items);

        // With no static and no dynamic items an empty flyout would show, so it is hidden instead.
        if (menu.Items.Count is 0)
            menu.Hide();
    }

    /// <summary>
    /// Recursive: an item with sub-items becomes a submenu and carries no command, so only leaf
    /// entries run commands.
    /// </summary>
    private static void AdaptItems(IList<MenuFlyoutItemBase> flyoutItems, ReadOnlyList<DynamicMenuItem> items)
    {
        foreach (var item in items)
        {
            if (item.SubItems.IsEmpty())
            {
                var flyoutItem = new MenuFlyoutItem
                {
                    Command = item.Command,
                    CommandParameter = item.CommandParameter,
                    Icon = item.Icon != EFontAwesomeIcon.None ? new FaIcon { Icon = item.Icon } : null,
                    Text = item.Text
                };
                flyoutItems.Add(flyoutItem);
            }
            else
            {
                var subItem = new MenuFlyoutSubItem
                {
                    Icon = item.Icon != EFontAwesomeIcon.None ? new FaIcon { Icon = item.Icon } : null,
                    Text = item.Text
                };
                AdaptItems(subItem.Items, item.SubItems);
                flyoutItems.Add(subItem);
            }
        }
    }

    /// <summary>
    /// Only Opening and Closing drive rebuilds; Opened and Closed are merged in but filtered out
    /// downstream.
    /// </summary>
    private enum MenuState
    {
        Closed,
        Opening,
        Opened,
        Closing
    }

    private static IObservable<MenuState> CreateMenuStateStream(MenuFlyout menu)
    {
        var opening =
            Observable.FromEventPattern<object>(x => menu.Opening += x, x => menu.Opening -= x)
                      .Select(_ => MenuState.Opening);

        var opened =
            Observable.FromEventPattern<object>(x => menu.Opened += x, x => menu.Opened -= x)
                      .Select(_ => MenuState.Opened);
        var closed =
            Observable.FromEventPattern<object>(x => menu.Closed += x, x => menu.Closed -= x)
                      .Select(_ => MenuState.Closed);

        // Closing uses a typed handler with FlyoutBaseClosingEventArgs, so it needs FromEvent
        // rather than FromEventPattern<object>.
        var closing =
            Observable.FromEvent<TypedEventHandler<FlyoutBase, FlyoutBaseClosingEventArgs>, Unit>(
                          getArgs => (_, _) => getArgs(Unit.Default), 
                          handler => menu.Closing += handler,
                          handler => menu.Closing -= handler)
                      .Select(_ => MenuState.Closing);
        
        return Observable.Merge(opening, opened, closing, closed);
    }
}

internal sealed class ItemsViewLoadMoreBehavior : BehaviorBase<ItemsView>
{
    /// <summary>
    /// Remembers whether the last view change was already near the end, so the command runs once
    /// per entry into that zone, not on every scroll step.
    /// </summary>
    private bool _isInLoadMoreZone;

    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
        nameof(Command),
        typeof(System.Windows.Input.ICommand),
        typeof(ItemsViewLoadMoreBehavior),
        new PropertyMetadata(null, null));

    public System.Windows.Input.ICommand Command
    {
        get => (System.Windows.Input.ICommand)this.GetValue(CommandProperty);
        set => this.SetValue(CommandProperty, value);
    }

    protected override void OnAssociatedObjectLoaded()
    {
        this.AssociatedObject.ScrollView.ViewChanged += ScrollView_ViewChanged;
    }

    protected override bool Uninitialize()
    {
        this.AssociatedObject.ScrollView.ViewChanged -= ScrollView_ViewChanged;

        return true;
    }

    /// <summary>
    /// The zone is the last 100 pixels of scrollable height: with ScrollableHeight 1000, any offset
    /// above 900 counts. Content shorter than 100 pixels is always in the zone.
    /// </summary>
    private void ScrollView_ViewChanged(ScrollView sender, object args)
    {
        var distanceToBottom = sender.ScrollableHeight - 100;
        var currentVerticalOffset = sender.ScrollPresenter.VerticalOffset;
        var isInLoadMoreZone = distanceToBottom < currentVerticalOffset;

        // Fires only on the edge from outside to inside; leaving and re-entering the zone fires
        // again.
        if (isInLoadMoreZone && !_isInLoadMoreZone)
        {
            Command?.CheckAndExecute(null);
        }

        _isInLoadMoreZone = isInLoadMoreZone;
    }
}
