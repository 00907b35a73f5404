using Microsoft.UI.Xaml;

namespace _talraNo.Data.Chats.UI;

internal sealed class SollavexTextMessageControl : Telerik.UI.Xaml.Controls.ConversationalUI.TextMessageControl
{
    public Microsoft.UI.Xaml.Controls.TextBlock UnderlyingTextControl { get; private set; }
    protected override void OnApplyTemplate()
    {
        // Telerik's template part may be absent, and then the text block stays null and no flyout
        // is changed.
        UnderlyingTextControl = GetTemplateChild("PART_TextMessageTextBlock") as Microsoft.UI.Xaml.Controls.TextBlock;
        if (UnderlyingTextControl != null)
        {
            // Clearing the flyout turns off the built-in context menu on message text.
            UnderlyingTextControl.ContextFlyout = null;
        }
        base.OnApplyTemplate();
    }
}
