using _talraNo.Data.Util.DebugTools;
using _talraNo.Themes;

namespace _talraNo.Data.Dialer.UI;

public sealed partial class ConferenceMethodSelectionDialog
{
	public string SelectedCallId { get; }

	/// <summary>
	/// Stays null when the dialog is closed with Cancel; callers must treat null as no conference.
	/// </summary>
	public DialerAction? SelectedDialerAction { get; private set; }

	private readonly InstanceCounter<ConferenceMethodSelectionDialog> @_ = new();

	public ConferenceMethodSelectionDialog(string selectedCallId)
	{
		InitializeComponent();

		SelectedCallId = selectedCallId;

		// The theme is read once at construction, so a later theme change does not reach an open
		// dialog.
		RequestedTheme = App.GetService<IThemeSelector>().GetCurrentTheme();
	}

	private void DirectButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
	{
		SelectedDialerAction = DialerAction.DirectConference;
		// The action is set before hiding so it is available once the dialog closes.
		Hide();
	}

	private void ConsultativeButton_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
	{
		SelectedDialerAction = DialerAction.ConsultativeConference;
		Hide();
	}
}
