/*
 * Code-behind for a chat communication item page. It takes its view model from the app at
 * construction, passes navigation arguments of the expected type to the view model, and sends
 * invoked list items to the view model's selection command.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using _talraNo.UI;
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Chats.UI;

public sealed partial class ChatCommunicationItemPage : ChatCommunicationItemPageReactive
{
	public ChatCommunicationItemPage()
	{
		ChatCommunicationItemPageVm viewModel = App.GetReactiveVm<ChatCommunicationItemPageVm>();
		this.ViewModel = viewModel;

		// Registers activation with an empty block, so nothing is tied to the activation lifetime.
		this.WhenActivated(_ => { });

		InitializeComponent();
	}

	private void CommunicationItemsListView_ItemInvoked(ItemsView sender, ItemsViewItemInvokedEventArgs e)
	{
		if (e.InvokedItem is CommunicationItem ci) {
			this.ViewModel?.SelectCommunicationItem.CheckAndExecute(ci);
		}
	}

	protected override void OnNavigatedTo(NavigationEventArgs e)
	{
		// A missing or differently typed parameter leaves the view model's arguments unchanged.
		if (e?.Parameter is not ChatCommunicationItemPageArgs vArgs) return;
		this.ViewModel?.SetArgs(vArgs);
	}
}
