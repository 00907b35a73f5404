/*
 * A templated control that holds two content values, Top and Bottom, both null by default. Their
 * layout comes from the default style, which is looked up by the control's own type.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace _talraNo.Controls
{
    public sealed class FiftyFifty : Control
    {
        public static readonly DependencyProperty TopProperty = DependencyProperty.Register(nameof(Top), typeof(object), typeof(FiftyFifty), new PropertyMetadata(null));
        public static readonly DependencyProperty BottomProperty = DependencyProperty.Register(nameof(Bottom), typeof(object), typeof(FiftyFifty), new PropertyMetadata(null));

        public object Top
        {
            get => GetValue(TopProperty);
            set => SetValue(TopProperty, value);
        }

        public object Bottom
        {
            get => GetValue(BottomProperty);
            set => SetValue(BottomProperty, value);
        }

        public FiftyFifty()
        {
            DefaultStyleKey = typeof(FiftyFifty);
            // Removed from tab order and from focus on click, so keyboard and pointer focus go to
            // whatever content Top and Bottom contain rather than to this wrapper.
            IsTabStop = false;
            AllowFocusOnInteraction = false;
        }
    }
}
