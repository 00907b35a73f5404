/*
 * Registers three string-valued attached properties, NavigateTo, LinkTo and Popup, for
 * NavigationViewItem. Each defaults to null and has a typed getter and setter, so markup can
 * attach the values and code can read them back.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Helpers;

public class NavigationHelper
{
    /// <summary>
    /// With a null default, the getter returns null for items that never set this property.
    /// </summary>
    public static readonly DependencyProperty NavigateToProperty =
        DependencyProperty.RegisterAttached(
            "NavigateTo",
            typeof(string),
            typeof(NavigationHelper),
            new PropertyMetadata(null));

    public static string GetNavigateTo(NavigationViewItem item)
    {
        return (string)item.GetValue(NavigateToProperty);
    }

    public static void SetNavigateTo(NavigationViewItem item, string value)
    {
        item.SetValue(NavigateToProperty, value);
    }

    /// <summary>
    /// Follows the same pattern as NavigateTo; only the registered name differs.
    /// </summary>
    public static readonly DependencyProperty LinkToProperty =
        DependencyProperty.RegisterAttached(
            "LinkTo",
            typeof(string),
            typeof(NavigationHelper),
            new PropertyMetadata(null));

    public static string GetLinkTo(NavigationViewItem item)
    {
        return (string)item.GetValue(LinkToProperty);
    }

    public static void SetLinkTo(NavigationViewItem item, string value)
    {
        item.SetValue(LinkToProperty, value);
    }

    /// <summary>
    /// Also a string and unset by default; the getter casts the stored value back to string.
    /// </summary>
    public static readonly DependencyProperty PopupProperty =
        DependencyProperty.RegisterAttached(
            "Popup",
            typeof(string),
            typeof(NavigationHelper),
            new PropertyMetadata(null));

    public static string GetPopup(NavigationViewItem item)
    {
        return (string)item.GetValue(PopupProperty);
    }

    public static void SetPopup(NavigationViewItem item, string value)
    {
        item.SetValue(PopupProperty, value);
    }
}
