/*
 * Provides the FocusVisualMargin attached property so XAML can set an element's focus rectangle
 * margin.
 */
using Microsoft.UI.Xaml;

namespace _talraNo.Util;

/// <summary>
/// Attached properties for visuals: FocusVisualMargin sets the element's focus rectangle margin.
/// </summary>
public sealed class VisualUtil : DependencyObject
{
    public static readonly DependencyProperty FocusVisualMarginProperty =
        DependencyProperty.RegisterAttached("FocusVisualMargin", typeof(Thickness), typeof(VisualUtil),
            new PropertyMetadata(default(Thickness), (d, e) => ((FrameworkElement)d).FocusVisualMargin = (Thickness)e.NewValue));

    public static Thickness GetFocusVisualMargin(DependencyObject element) => (Thickness)element.GetValue(FocusVisualMarginProperty);

    public static void SetFocusVisualMargin(DependencyObject element, Thickness value) => element.SetValue(FocusVisualMarginProperty, value);
}
