/*
 * Code-behind for a page that gets its view model and scheduler provider from the app and sets
 * both DataContext and ViewModel. While active, it shows the view model's error messages as popup
 * notifications. Navigation arguments go to the view model, and an invoked provider item starts
 * chat creation with its provider.
 */
using System.Reactive.Disposables;
using _talraNo.Data.Util;
using _talraNo.UI;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

public sealed partial class ChatProviderPage {
	private readonly ISchedulerProvider _schedulerProvider;

	public ChatProviderPage() {
		InitializeComponent();
		_schedulerProvider = App.GetService<ISchedulerProvider>();
		var vm = App.GetReactiveVm<ChatProviderPageVm>();
		DataContext = vm;
		ViewModel = vm;

		// The subscription is disposed when the page deactivates, so each activation registers a
		// fresh one.
		this.WhenActivated(RegisterNotificationHandler);
	}

	private void RegisterNotificationHandler(CompositeDisposable subscriptions)
	{
		ViewModel!
			.ErrorMessageStream
			.RegisterInAppNotificationHandler(PopupNotifier.NotificationQueue, _schedulerProvider)
			.DisposeWith(subscriptions);
	}

	protected override void OnNavigatedTo(NavigationEventArgs e)
	{
		// A null or other-typed parameter leaves the view model's arguments unchanged.
		if (e?.Parameter is not ChatProviderPageArgs args)
			return;

		ViewModel?.SetArgs(args);
	}

	private void ItemsView_ItemInvoked(ItemsView sender, ItemsViewItemInvokedEventArgs args)
	{
		if (args.InvokedItem is ChatProviderItem chatProviderItem)
			ViewModel?.CreateChat.CheckAndExecute(chatProviderItem.Provider);
	}
}
