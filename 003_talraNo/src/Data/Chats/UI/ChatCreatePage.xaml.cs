/*
 * Sets up the page for creating a chat: it takes its scheduler provider and view model from App,
 * passes navigation arguments to the view model and turns list, hyperlink and item-load events
 * into view-model commands or settings. While the page is active, the view model's error messages
 * are shown as in-app notifications.
 */
using _talraNo.Controls;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using _talraNo.UI;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using System.CodeDom.Compiler;
using System.Reactive;
using System.Reactive.Disposables;

namespace _talraNo.Data.Chats.UI
{
    public sealed partial class ChatCreatePage : CreateChatPageReactive
    {
        private readonly ISchedulerProvider _schedulerProvider;
        public ChatCreatePage()
        {
            InitializeComponent();
            _schedulerProvider = App.GetService<ISchedulerProvider>();

            // The view model is assigned before WhenActivated so the activation callback can read
            // its ErrorMessageStream.
            var vm = App.GetReactiveVm<ChatCreatePageVm>();
            ViewModel = vm;

            // ReactiveUI runs this on each activation and disposes the subscription when the page
            // deactivates.
            this.WhenActivated(RegisterNotificationHandler);
        }

        private void RegisterNotificationHandler(CompositeDisposable subscriptions)
        {
            this.ViewModel.ErrorMessageStream.RegisterInAppNotificationHandler(PopupNotifier.NotificationQueue, _schedulerProvider)
                    .DisposeWith(subscriptions);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // A null event or any other parameter type leaves the view model's arguments
            // unchanged.
            if (e?.Parameter is not ChatCreatePageArgs ag)
                return;

            ViewModel?.SetArgs(ag);
        }

        private void ContactsListView_ItemInvoked(ItemsView sender, ItemsViewItemInvokedEventArgs e)
        {
            if (e.InvokedItem is ContactListItem contact)
            {
                ViewModel?.NavigateWithSignleContact.CheckAndExecute(contact.ContactCardArgument);
            }
        }

        private void UserInputNumber_Click(Microsoft.UI.Xaml.Documents.Hyperlink sender, Microsoft.UI.Xaml.Documents.HyperlinkClickEventArgs args)
        {
            ViewModel?.NavigateBySearchNumber.CheckAndExecute(Unit.Default);
        }

        private void CreatContactListItem_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is ContactListItemControl li)
            {
                // Items are selectable only when SingleItem is false; with no view model, null ==
                // false is false, so they are not selectable.
                li.IsSelectable = ViewModel?.SingleItem == false;
            }
        }
    }
}
