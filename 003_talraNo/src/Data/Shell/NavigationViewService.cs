/*
 * Binds a WinUI NavigationView to app navigation. Initialize stores the view and subscribes to its
 * back and item-invoked events, and UnregisterEvents removes those subscriptions. Back requests
 * are offered to the current frame content first. Menu clicks are dispatched by attached
 * properties to page navigation, a web-client link or a popup. GetSelectedItem searches the menu
 * and footer trees recursively for the item whose page key resolves, through IPageService, to a
 * given page type.
 */
using System.Diagnostics.CodeAnalysis;
using _talraNo.Data.Shell.Navigation;
using _talraNo.Data.Util;
using _talraNo.Helpers;
using DynamicData.Kernel;
using Microsoft.UI.Xaml.Controls;
using static _talraNo.Data.Shell.IWebclientLinkRunner;

namespace _talraNo.Data.Shell;

public class NavigationViewService : INavigationViewService
{
    private readonly INavigationService _navigationService;
    private readonly IWebclientLinkRunner _webclientLinkRunner;
    private readonly IPageService _pageService;

    private NavigationView? _navigationView;

    public IList<object>? MenuItems
        => _navigationView?.MenuItems;

    public object? SettingsItem
        => _navigationView?.SettingsItem;

    public NavigationViewService(
        INavigationService navigationService,
        IPageService pageService,
        IWebclientLinkRunner webclientLinkRunner)
    {
        _navigationService = navigationService;
        _pageService = pageService;
        _webclientLinkRunner = webclientLinkRunner;
    }

    /// <summary>
    /// MemberNotNull tells nullable analysis that _navigationView is set once this returns. Until
    /// it runs, MenuItems and SettingsItem return null and GetSelectedItem returns null.
    /// </summary>
    [MemberNotNull(nameof(_navigationView))]
    public void Initialize(NavigationView navigationView)
    {
        _navigationView = navigationView;
        _navigationView.BackRequested += OnBackRequested;
        _navigationView.ItemInvoked += OnItemInvoked;
    }

    /// <summary>
    /// Detaches the handlers but keeps the view reference, so the properties and GetSelectedItem
    /// keep working. It does nothing if Initialize never ran.
    /// </summary>
    public void UnregisterEvents()
    {
        if (_navigationView != null)
        {
            _navigationView.BackRequested -= OnBackRequested;
            _navigationView.ItemInvoked -= OnItemInvoked;
        }
    }

    public NavigationViewItem? GetSelectedItem(Type pageType)
    {
        if (_navigationView != null)
        {
            // The main menu is searched before the footer, and the first item whose key maps to
            // pageType wins.
            return GetSelectedItem(_navigationView.MenuItems, pageType) ?? GetSelectedItem(_navigationView.FooterMenuItems, pageType);
        }
        return null;
    }

    private void OnBackRequested(NavigationView sender, NavigationViewBackRequestedEventArgs args)
    {
        // The current page gets the first say. If it returns true it has handled the back request
        // itself and GoBack is skipped. Pages that don't implement IBackNavigationHandler always
        // go back.
        if (_navigationService.Frame?.Content is IBackNavigationHandler navHandler)
        {
            // Let it handle the navigation request first
            if (!navHandler.OnRequestedBack())
            {
                _navigationService.GoBack();
            }
        }
        else
        {
            _navigationService.GoBack();
        }
    }

    /// <summary>
    /// The settings item goes to the settings menu. Other items are dispatched in a fixed order:
    /// the NavigateTo page key, then the LinkTo destination, then the Popup key. Only the first
    /// property that is set acts, and an item with none of them does nothing.
    /// </summary>
    private async void OnItemInvoked(NavigationView sender, NavigationViewItemInvokedEventArgs args)
    {
        if (args.IsSettingsInvoked)
        {
            _navigationService.NavigateToSettingsMenuPage();
        }
        else
        {
            var selectedItem = args.InvokedItemContainer as NavigationViewItem;
            if (selectedItem?.GetValue(NavigationHelper.NavigateToProperty) is string pageKey)
            {
                _navigationService.NavigateTo(pageKey);
            }
            else if (selectedItem?.GetValue(NavigationHelper.LinkToProperty) is string destStr)
            {
                // Pairs every Destination member with its name and takes the first whose name
                // equals destStr ignoring case. A LinkTo value that differs from a member name
                // only in letter case still selects that member, and no match runs no link.
                var result = Enum.GetValues<Destination>()
                    .Select(x => (x, Name: Enum.GetName(x) ?? string.Empty))
                    .FirstOrOptional(x => destStr.EqualsIgnoreCase(x.Name));

                if (result.HasValue)
                {
                    _webclientLinkRunner.Run(result.Value.x);
                }
            }
            else if (selectedItem?.GetValue(NavigationHelper.PopupProperty) is string popupKey)
            {
                await _navigationService.PopupAsync(popupKey);
            }
        }
    }

    private NavigationViewItem? GetSelectedItem(IEnumerable<object> menuItems, Type pageType)
    {
        foreach (var item in menuItems.OfType<NavigationViewItem>())
        {
            if (IsMenuItemForPageType(item, pageType))
            {
                return item;
            }

            // Depth-first: an item is tested before its children, and a match found in a child
            // returns at once.
            var selectedChild = GetSelectedItem(item.MenuItems, pageType);
            if (selectedChild != null)
            {
                return selectedChild;
            }
        }
        return null;
    }

    private bool IsMenuItemForPageType(NavigationViewItem menuItem, Type sourcePageType)
    {
        var targetPageType = menuItem.GetValue(NavigationHelper.NavigateToProperty) as string;
        // Items without a NavigateTo key never match. A key not configured in the page service
        // makes GetPageType throw, which ends the whole search.
        return targetPageType != null && _pageService.GetPageType(targetPageType) == sourcePageType;
    }
}
