/*
 * Applies the app's three-way theme setting to a window and its title bar, and converts it to and
 * from the XAML element theme. The two Convert overloads are inverse mappings over Auto, Light and
 * Dark, and both throw for any other value.
 */
using System;
using _talraNo.Themes;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media.Animation;
using WinUIEx;
using Window = Microsoft.UI.Xaml.Window;

#nullable enable
namespace _talraNo.Data.Util;

public static class WindowUtils
{
    /// <summary>
    /// A shared transition instance that turns off navigation animations.
    /// </summary>
    public static readonly NavigationTransitionInfo NavigationTransitionInfo = new SuppressNavigationTransitionInfo();

    public static bool SetTheme(this WindowEx wnd, SelectedTheme theme)
    {
        return wnd.SetTheme(Convert(theme));
    }

    public static void SetTitleBarButtonsColor(this AppWindowTitleBar title, SelectedTheme theme)
    {
        switch (theme)
        {
            case SelectedTheme.Dark:
                title.ButtonForegroundColor = Colors.White;
                break;
            case SelectedTheme.Light:
                title.ButtonForegroundColor = Colors.Black;
                break;
            // Auto and any other value clear the override, so the title bar uses its default
            // button color.
            default:
                title.ButtonForegroundColor = null;
                break;
        }
    }

    public static bool SetTheme(this WindowEx wnd, ElementTheme theme)
    {
        // The theme is set on the root content. When the window has no FrameworkElement content
        // yet, nothing changes and false is returned.
        if (((Window)wnd).Content is FrameworkElement content)
        {
            content.RequestedTheme = theme;
            return true;
        }

        return false;
    }

    public static ElementTheme Convert(SelectedTheme theme)
    {
        return theme switch
        {
            SelectedTheme.Auto  => ElementTheme.Default,
            SelectedTheme.Light => ElementTheme.Light,
            SelectedTheme.Dark  => ElementTheme.Dark,
            _                   => throw new ArgumentOutOfRangeException(nameof(theme), theme, "Unknown theme enum")
        };
    }

    public static SelectedTheme Convert(this ElementTheme theme)
    {
        return theme switch
        {
            ElementTheme.Default => SelectedTheme.Auto,
            ElementTheme.Light   => SelectedTheme.Light,
            ElementTheme.Dark    => SelectedTheme.Dark,
            _                    => throw new ArgumentOutOfRangeException(nameof(theme), theme, "Unknown theme enum")
        };
    }
}
