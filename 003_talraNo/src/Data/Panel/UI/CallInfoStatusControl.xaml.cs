/*
 * User control whose CallState dependency property can be bound from XAML, starting as null.
 */
using Microsoft.UI.Xaml;

namespace _talraNo.Data.Panel.UI;

public sealed partial class CallInfoStatusControl
{
    /// <summary>
    /// Registered with a null default, so an unbound control has no call state.
    /// </summary>
    public static readonly DependencyProperty CallStateProperty =
        DependencyProperty.Register("CallState", typeof(ActiveCallState), typeof(CallInfoStatusControl),
            new PropertyMetadata(null));

    public CallInfoStatusControl()
    {
        InitializeComponent();
    }

    public object CallState
    {
        get => GetValue(CallStateProperty);
        set => SetValue(CallStateProperty, value);
    }
}
