/*
 * Applies the app's theme choice to windows: SelectedTheme converts to and from ElementTheme, the
 * theme is set on the window's root element, and the title bar button color follows the choice.
 */
using _talraNo.Themes;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media.Animation;
using WinUIEx;

namespace _talraNo.Data.Util;

public static class WindowUtils
{
    /// <summary>
    ///     Use suppress anim type so it feels more native...
    /// </summary>
    public static readonly NavigationTransitionInfo NavigationTransitionInfo =
        new SuppressNavigationTransitionInfo();

    /// <summary>
    /// Converts first, so an undefined SelectedTheme throws ArgumentOutOfRangeException before the
    /// window is touched.
    /// </summary>
    public static bool SetTheme(this WindowEx wnd, SelectedTheme theme)
    {
        return SetTheme(wnd, Convert(theme));
    }

    public static void SetTitleBarButtonsColor(AppWindowTitleBar title, SelectedTheme theme)
    {
        // Auto clears the button foreground to null instead of picking a fixed color.
        if (theme == SelectedTheme.Dark)
            title.ButtonForegroundColor = Microsoft.UI.Colors.White;
        else if (theme == SelectedTheme.Light)
            title.ButtonForegroundColor = Microsoft.UI.Colors.Black;
        else
            title.ButtonForegroundColor = null;
    }

    public static bool SetTheme(this WindowEx wnd, ElementTheme theme)
    {
        // Returns false without changes when the window content is not a FrameworkElement, such as
        // when no content is set yet.
        if (wnd.Content is FrameworkElement rootElement)
        {
            rootElement.RequestedTheme = theme;
            return true;
        }

        return false;
    }

    public static ElementTheme Convert(SelectedTheme theme)
    {
        // Auto maps to Default, which follows the application theme; any value outside the three
        // throws.
        return theme switch
        {
            SelectedTheme.Auto => ElementTheme.Default,
            SelectedTheme.Light => ElementTheme.Light,
            SelectedTheme.Dark => ElementTheme.Dark,
            _ => throw new ArgumentOutOfRangeException(nameof(theme), theme, "Unknown theme enum")
        };
    }

    public static SelectedTheme Convert(ElementTheme theme)
    {
        return theme switch
        {
            ElementTheme.Default => SelectedTheme.Auto,
            ElementTheme.Light => SelectedTheme.Light,
            ElementTheme.Dark => SelectedTheme.Dark,
            _ => throw new ArgumentOutOfRangeException(nameof(theme), theme, "Unknown theme enum")
        };
    }
}
