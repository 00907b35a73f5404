/*
 * Content dialog for panel settings backed by a PanelSettingsVm; the constructor requires a
 * non-null XamlRoot and makes the primary button the default.
 */
using _talraNo.Controls;
using _talraNo.Data.Util;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.CallForwarding.UI;

public class SettingsDialogReactiveDialog() : ReactiveContentDialog<PanelSettingsVm>(null);

public sealed partial class PanelSettingsDialog : SettingsDialogReactiveDialog
{
	public PanelSettingsDialog(XamlRoot xamlRoot)
	{
		ArgumentNullException.ThrowIfNull(xamlRoot);

		InitializeComponent();
		this.InitInstanceCounter(this);

		// A ContentDialog must have a XamlRoot before it can be shown, so the caller's root is
		// attached here.
		XamlRoot = xamlRoot;
		DefaultButton = ContentDialogButton.Primary;
	}
}
