/*
 * Takes a NavigationView through Initialize, offers UnregisterEvents, and looks up the selected
 * item by page type.
 */
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Shell;

public interface INavigationViewService
{
    IList<object> MenuItems { get; }

    object? SettingsItem { get; }

    void Initialize(NavigationView navigationView);

    void UnregisterEvents();

    NavigationViewItem? GetSelectedItem(Type pageType);
}
