/*
 * Builds a MenuFlyout for a XAML element and refills it from the bound items source each time it
 * opens. OnAttached installs the menu in one of two ways: as the element's context flyout, or as
 * an attached flyout shown on pointer press. CreateMenu ties the menu's Opening event to the
 * latest ItemsSource, and turns that source's first item list into flyout items placed after
 * StaticItems. All Rx subscriptions go into one CompositeDisposable, which OnDetaching clears.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Behaviors.DynamicMenu;
using _talraNo.Controls;
using _talraNo.Data.Util;
using CommunityToolkit.WinUI.Behaviors;
using DynamicData;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Windows.Foundation;
using IconElement = Microsoft.UI.Xaml.Controls.IconElement;

namespace _talraNo.Behaviors;

/// <summary>
/// Children written inside the behavior's XAML element go into StaticItems, which appear above the
/// generated items.
/// </summary>
[ContentProperty(Name = nameof(StaticItems))]
public sealed class DynamicMenuBehavior : BehaviorBase<FrameworkElement>
{
    /// <summary>
    /// Each new value is pushed into _itemsSourceSubj, so an open menu switches to the new source
    /// at once, and later openings read it.
    /// </summary>
    public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register("ItemsSource", typeof(IDynamicMenuItemsSource), typeof(DynamicMenuBehavior),
            new PropertyMetadata(null, (sender, args) => ((DynamicMenuBehavior)sender)._itemsSourceSubj.OnNext(args.NewValue as IDynamicMenuItemsSource)));

    public static readonly DependencyProperty StaticItemsProperty =
        DependencyProperty.Register("StaticItems", typeof(ItemsList), typeof(DynamicMenuBehavior), new PropertyMetadata(new ItemsList()));

    public DynamicMenuBehavior()
    {
        // Gives each instance its own list, because the default in the metadata is one object
        // shared by every instance.
        StaticItems = new ItemsList();
    }

    public static readonly DependencyProperty DynamicMenuTypeProperty =
        DependencyProperty.Register("DynamicMenuType", typeof(DynamicMenuType), typeof(DynamicMenuBehavior),
            new PropertyMetadata(DynamicMenuType.ContextMenu));

    public IDynamicMenuItemsSource? ItemsSource
    {
        get => (IDynamicMenuItemsSource?)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public ItemsList StaticItems
    {
        get => (ItemsList)GetValue(StaticItemsProperty);
        set => SetValue(StaticItemsProperty, value);
    }

    public DynamicMenuType DynamicMenuType
    {
        get => (DynamicMenuType)GetValue(DynamicMenuTypeProperty);
        set => SetValue(DynamicMenuTypeProperty, value);
    }

    public class ItemsList : List<MenuFlyoutItemBase>
    {
    }

    protected override void OnAttached()
    {
        // DynamicMenuType is read at attach time to decide where the menu goes.
        switch (DynamicMenuType)
        {
            case DynamicMenuType.ContextMenu:
                AssociatedObject.ContextFlyout = CreateMenu();
                break;
            case DynamicMenuType.AttachedMenu:
                FlyoutBase.SetAttachedFlyout(AssociatedObject, CreateMenu());
                // Any pointer press on the element shows the attached flyout; the handler is
                // removed when _subscriptions is cleared.
                Observable.FromEvent<PointerEventHandler, Unit>(
                        getArgs => (_, _) => getArgs(Unit.Default),
                        x => AssociatedObject.PointerPressed += x,
                        x => AssociatedObject.PointerPressed -= x)
                    .Subscribe(_ => FlyoutBase.ShowAttachedFlyout(AssociatedObject))
                    .DisposeWith(_subscriptions);
                break;
            default:
                throw new ArgumentException($"Unknown value of {nameof(DynamicMenuType)} - {DynamicMenuType}");
        }
    }

    protected override void OnDetaching()
    {
        // Disposing the subscriptions first stops the menu's event streams and the pointer handler
        // before the flyout is removed. CompositeDisposable stays usable after Clear, so a later
        // attach can add new ones.
        _subscriptions.Clear();
        
        switch (DynamicMenuType)
        {
            case DynamicMenuType.ContextMenu:
                AssociatedObject.ContextFlyout = null;
                break;
            case DynamicMenuType.AttachedMenu:
                FlyoutBase.SetAttachedFlyout(AssociatedObject, null);
                break;
            default:
                throw new ArgumentException($"Unknown value of {nameof(DynamicMenuType)} - {DynamicMenuType}");
        }
    }

    private MenuFlyout CreateMenu()
    {
        var menu = new MenuFlyout();
                
        // Only Opening and Closing matter here. SwitchMap drops the previous inner stream on each
        // state change, so Closing cancels any pending item load and Opening starts a fresh one
        // from the current ItemsSource.
        CreateMenuStateStream(menu)
            .Where(state => state is MenuState.Opening or MenuState.Closing)
            .SwitchMap(state =>
                state switch
                {
                    MenuState.Closing => Observable.Empty<Unit>(),
                    _ => _itemsSourceSubj.SwitchMap(itemsSource =>
                    {
                        // With no source, the menu is hidden and nothing loads. This happens, for
                        // example, when ItemsSource was never set, since the subject starts with
                        // null.
                        if (itemsSource == null)
                        {
                            menu.Hide();
                            return Observable.Empty<Unit>();
                        }

                        // Only the first item list of the stream is used per opening.
                        return itemsSource.GetItemsStream()
                            .Take(1)
                            .SingleAsync()
                            .Do(items => AdaptItems(menu, items, StaticItems))
                            .SelectUnit();
                    })
                }
            )
            .Subscribe()
            .DisposeWith(_subscriptions);
        
        return menu;
    }

    /// <summary>
    /// Rebuilds the whole menu with static items first, then the converted dynamic items. A menu
    /// left with zero items is hidden, e.g. no static items and an empty list.
    /// </summary>
    private static void AdaptItems(MenuFlyout menu, ReadOnlyList<DynamicMenuItem> items, ItemsList? staticItems)
    {
        menu.Items.Clear();
        
        if (staticItems != null && staticItems.IsNotEmpty())
        {
            menu.Items.AddRange(staticItems);
        }

        AdaptItems(menu.Items, items);

        if (menu.Items.Count == 0)
        {
            menu.Hide();
        }
    }

    /// <summary>
    /// Recursive: an item without SubItems becomes a MenuFlyoutItem carrying its Command and
    /// parameter. An item with SubItems becomes a MenuFlyoutSubItem with no command, and its
    /// children are converted the same way.
    /// </summary>
    private static void AdaptItems(IList<MenuFlyoutItemBase> flyoutItems, ReadOnlyList<DynamicMenuItem> items)
    {
        foreach (var item in items)
        {
            if (item.SubItems.IsEmpty())
            {
                var menuItem = new MenuFlyoutItem
                {
                    Icon = item.Icon == default ? null : new FaIcon { Icon = item.Icon },
                    Command = item.Command,
                    CommandParameter = item.CommandParameter,
                    Text = item.Text
                };
                flyoutItems.Add(menuItem);
            }
            else
            {
                var newSubItem = new MenuFlyoutSubItem
                {
                    Icon = item.Icon == default ? null : new FaIcon { Icon = item.Icon },
                    Text = item.Text
                };
                AdaptItems(newSubItem.Items, item.SubItems);
                flyoutItems.Add(newSubItem);
            }
        }
    }

    /// <summary>
    /// Turns the four flyout events into one stream of MenuState values. Closing uses FromEvent
    /// with an explicit handler because its event has a TypedEventHandler signature.
    /// </summary>
    private static IObservable<MenuState> CreateMenuStateStream(MenuFlyout menu)
    {
        var opening = Observable.FromEventPattern<object>(
            x => menu.Opening += x,
            x => menu.Opening -= x
        ).Select(_ => MenuState.Opening);

        var opened = Observable.FromEventPattern<object>(
            x => menu.Opened += x,
            x => menu.Opened -= x
        ).Select(_ => MenuState.Opened);
        
        var closed = Observable.FromEventPattern<object>(
            x => menu.Closed += x,
            x => menu.Closed -= x
        ).Select(_ => MenuState.Closed);

        var closing = Observable.FromEvent<TypedEventHandler<FlyoutBase, FlyoutBaseClosingEventArgs>, Unit>(
            getArgs => new TypedEventHandler<FlyoutBase, FlyoutBaseClosingEventArgs>((_, _) => getArgs(Unit.Default)),
            handler => menu.Closing += handler,
            handler => menu.Closing -= handler
        ).Select(_ => MenuState.Closing);

        return Observable.Merge(opening, opened, closing, closed);
    }

    private enum MenuState
    {
        Closed,
        Opening,
        Opened,
        Closing,
    }

    private readonly CompositeDisposable _subscriptions = new ();

    /// <summary>
    /// Starts with null and hands the current source to each new subscriber, so opening the menu
    /// always sees the latest ItemsSource.
    /// </summary>
    private readonly BehaviorSubject<IDynamicMenuItemsSource?> _itemsSourceSubj = new (null);
}
