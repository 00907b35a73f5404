/*
 * Holds the data for one item: an optional FontAwesome6 icon, text that starts empty rather than
 * null, and an untyped DataContext.
 */
using FontAwesome6;
using Microsoft.UI.Xaml;
using CommunityToolkit.WinUI.UI.Behaviors;
using Microsoft.Xaml.Interactivity;
using Microsoft.UI.Xaml.Controls;
using _talraNo.Controls;
using _talraNo.Data.Extensions;

namespace _talraNo.Behaviors;

public class DynamicMenuFlyoutItem
{
    public EFontAwesomeIcon? Icon { get; set; }

    public object DataContext { get; set; }

    public string Text { get; set; } = string.Empty;
}
