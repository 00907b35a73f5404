/*
 * Declares binding to a NavigationView: Initialize takes the view, UnregisterEvents detaches
 * handlers, and items are looked up by page type.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Shell;

public interface INavigationViewService
{
    IList<object> MenuItems { get; }

    object SettingsItem { get; }

    void Initialize(NavigationView navigationView);

    void UnregisterEvents();

    NavigationViewItem GetSelectedItem(Type pageType);
}
