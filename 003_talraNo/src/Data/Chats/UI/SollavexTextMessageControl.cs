using Microsoft.UI.Xaml.Controls;
using Telerik.UI.Xaml.Controls.ConversationalUI;

namespace _talraNo.Data.Chats.UI; 

/// <summary>
/// Telerik exposes 'MessageTextBlockInternal' in a strange way, so we use this instead
/// </summary>
internal sealed class SollavexTextMessageControl : TextMessageControl {

	
	public TextBlock UnderlyingTextControl { get; private set; }
	
	protected override void OnApplyTemplate() {
		// Stays null if the template lacks this part. Clearing the flyout drops the bubble's
		// default context menu.
		UnderlyingTextControl = GetTemplateChild("PART_TextMessageTextBlock") as TextBlock;
		if (UnderlyingTextControl != null) {
			//default flyout styling is freaking ugly in dark theme
			UnderlyingTextControl.ContextFlyout = null; 
		}
		
		base.OnApplyTemplate();
	}
}
