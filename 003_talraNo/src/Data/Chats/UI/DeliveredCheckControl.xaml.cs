/*
 * A WinUI user control that carries a message's DeliveryStatus in a bindable Status dependency
 * property.
 */
using _talraNo.Data.Chats.Messages;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Chats.UI;

public sealed partial class DeliveredCheckControl : UserControl
{
    /// <summary>
    /// Until a value is set or bound, Status reads as DeliveryStatus.None from this metadata
    /// default.
    /// </summary>
    public static readonly Microsoft.UI.Xaml.DependencyProperty StatusProperty =
        Microsoft.UI.Xaml.DependencyProperty.Register(
            nameof(Status),
            typeof(DeliveryStatus),
            typeof(DeliveredCheckControl),
            new Microsoft.UI.Xaml.PropertyMetadata(DeliveryStatus.None)
        );

    public DeliveryStatus Status
    {
        // GetValue returns object, so the stored value is cast back to DeliveryStatus.
        get => (DeliveryStatus)GetValue(StatusProperty);
        set => SetValue(StatusProperty, value);
    }

    public DeliveredCheckControl()
    {
        InitializeComponent();
    }
}
