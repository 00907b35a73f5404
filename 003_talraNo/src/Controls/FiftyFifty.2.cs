/*
 * Lookless templated control exposing two arbitrary content slots, Top and Bottom, for its default
 * style to present, while the control itself stays out of keyboard focus.
 */
namespace _talraNo.Controls;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

public sealed class FiftyFifty : Control
{
    public static readonly DependencyProperty TopProperty =
        DependencyProperty.Register(
            nameof(Top),
            typeof(object),
            typeof(FiftyFifty),
            new PropertyMetadata(null)
        );

    public object? Top {
        get {
            return GetValue(TopProperty);
        }
        set {
            SetValue(TopProperty, value);
        }
    }


    public static readonly DependencyProperty BottomProperty =
        DependencyProperty.Register(
            nameof(Bottom),
            typeof(object),
            typeof(FiftyFifty),
            new PropertyMetadata(null)
        );

    public object? Bottom {
        get {
            return GetValue(BottomProperty);
        }
        set {
            SetValue(BottomProperty, value);
        }
    }


    public FiftyFifty()
    {
        // Makes the framework look up the default style keyed by this type, which supplies the
        // control's template; a Control without a template renders nothing.
        DefaultStyleKey = typeof(FiftyFifty);
        // Neither tabbing nor clicking focuses the container, leaving focus to the content inside
        // it.
        IsTabStop = false;
        AllowFocusOnInteraction = false;
    }
}
