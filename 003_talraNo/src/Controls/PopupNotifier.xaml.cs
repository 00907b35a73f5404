using CommunityToolkit.WinUI.Behaviors;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Controls;

public sealed partial class PopupNotifier : UserControl
{
    public PopupNotifier()
    {
        InitializeComponent();

        // The behavior is exposed so callers can queue notifications on the InfoBar this control
        // holds.
        NotificationQueue = NotificationsBehavior;
    }

    public StackedNotificationsBehavior NotificationQueue { get; }
}
