/*
 * Shows a preview of a chat's last message. The LastChatMessage dependency property holds the
 * message, and static helpers turn it into Visible or Collapsed for its text, its icon, and either
 * a last-message or a draft line.
 */
namespace _talraNo.Data.Chats.UI;

using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Util;
using FontAwesome6;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

public sealed partial class ChatMessagePreviewControl : UserControl
{
    public ChatMessagePreviewControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The default is null, and every helper returns Collapsed for a null message.
    /// </summary>
    public static readonly DependencyProperty LastChatMessageProperty =
        DependencyProperty.Register("LastChatMessage", typeof(LastChatMessage), typeof(ChatMessagePreviewControl),
            new PropertyMetadata(null));

    public LastChatMessage LastChatMessage
    {
        get { return (LastChatMessage)GetValue(LastChatMessageProperty); }
        set { SetValue(LastChatMessageProperty, value); }
    }

    public static Visibility BindTextVisibility(LastChatMessage lastChatMessage)
    {
        return string.IsNullOrEmpty(lastChatMessage?.Text) ? Visibility.Collapsed : Visibility.Visible;
    }

    public static Visibility BindIconVisibility(LastChatMessage lastChatMessage)
    {
        // An Icon of EFontAwesomeIcon.None is handled like a missing message.
        return lastChatMessage is null || lastChatMessage.Icon == EFontAwesomeIcon.None
            ? Visibility.Collapsed
            : Visibility.Visible;
    }

    public static Visibility LastMsgVisibility(LastChatMessage lastChatMessage)
    {
        // This and MsgDraftVisibility differ only on the DraftId test. A message with text "hi"
        // and Id DraftId is collapsed here but shown by MsgDraftVisibility, so at most one of the
        // two lines is visible.
        return  lastChatMessage is null || !lastChatMessage.Text.IsNotEmpty()
                || lastChatMessage.Id == Data.Chats.Messages.ChatMsgId.DraftId
            ? Visibility.Collapsed
            : Visibility.Visible;
    }

    public static Visibility MsgDraftVisibility(LastChatMessage lastChatMessage)
    {
        return lastChatMessage is null || !lastChatMessage.Text.IsNotEmpty()
               || lastChatMessage.Id != Data.Chats.Messages.ChatMsgId.DraftId
            ? Visibility.Collapsed
            : Visibility.Visible;
    }
}
