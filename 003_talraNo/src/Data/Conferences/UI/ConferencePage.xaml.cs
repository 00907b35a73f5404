/*
 * Links a conference page to its view model: the constructor registers a delete confirmation
 * dialog, navigation hands the page arguments to the view model's shared state, and a button gets
 * the view model's join command when it loads.
 */
namespace _talraNo.Data.Conferences.UI;

using System.Reactive;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI.WinUI;

public sealed partial class ConferencePage : ReactiveConferencePage
{
	public ConferencePage()
	{
		this.InitializeComponent();
		this.InitInstanceCounter();
		this.RegisterConfirmationDialog(ViewModel.DeleteConfirmation, "t_Conference_DeleteConfirmMessage/Text", "t_Delete/Text", "t_Cancel/Text", "t_ConfirmAction/Text");
	}

	protected override void OnNavigatedTo(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
	{
		// A direct cast throws if the navigation parameter is another type, while a null parameter
		// passes through as null.
		var parameters = (ConferencePageArgs)e.Parameter;
		this.ViewModel.Shared.Args = parameters;
	}

	private void Button_Loaded(object sender, RoutedEventArgs e)
	{
		Button button = (Button)sender;
		button.Command = this.ViewModel.Join;
	}
}
