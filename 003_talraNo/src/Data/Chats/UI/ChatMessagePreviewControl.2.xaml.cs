/*
 * Holds a chat's last message in a dependency property and offers static helpers that turn it into
 * visibility values for the text and icon parts of the preview.
 */
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Chats.Messages;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;

namespace _talraNo.Data.Chats.UI;

/// <summary>
/// Shows a preview of the last message of a chat: delivery status, icon and text
/// </summary>
public sealed partial class ChatMessagePreviewControl : UserControl
{
    /// <summary>
    /// Registered with a null default, so until a value is set both helpers below return Collapsed.
    /// </summary>
    public static readonly DependencyProperty LastChatMessageProperty =
        DependencyProperty.Register(
            nameof(LastChatMessage),
            typeof(LastChatMessage),
            typeof(ChatMessagePreviewControl),
            new PropertyMetadata(null));

    public LastChatMessage LastChatMessage
    {
        get => (LastChatMessage)GetValue(LastChatMessageProperty);
        set => SetValue(LastChatMessageProperty, value);
    }

    public ChatMessagePreviewControl()
    {
        this.InitializeComponent();
    }

    public static Visibility BindTextVisibility(LastChatMessage lastChatMessage)
    {
        // A null message, null text and empty text all collapse, but whitespace-only text stays
        // visible.
        return string.IsNullOrEmpty(lastChatMessage?.Text) ? Visibility.Collapsed : Visibility.Visible;
    }

    public static Visibility BindIconVisibility(LastChatMessage lastChatMessage)
    {
        // Collapsed for a null message or an icon of None; any other icon is shown.
        return lastChatMessage != null && lastChatMessage.Icon != FontAwesome6.EFontAwesomeIcon.None ? Visibility.Visible : Visibility.Collapsed;
    }
}
