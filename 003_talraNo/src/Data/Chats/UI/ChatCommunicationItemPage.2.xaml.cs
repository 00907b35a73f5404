/*
 * Page code-behind that takes its view model from the app. It passes the navigation parameter to
 * the view model when that parameter is a ChatCommunicationItemPageArgs, and runs the view model's
 * SelectCommunicationItem command for each invoked CommunicationItem.
 */
using _talraNo.Controls;
using _talraNo.Data.Contacts;
using _talraNo.Data.Profile;
using _talraNo.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using System.Reactive.Concurrency;
using System.Reactive.Disposables.Fluent;
using System.Reactive.Linq;

namespace _talraNo.Data.Chats.UI
{
    public sealed partial class ChatCommunicationItemPage : ChatCommunicationItemPageReactive
    {
        public ChatCommunicationItemPage()
        {
            var viewModel = App.GetReactiveVm<ChatCommunicationItemPageVm>();
            ViewModel = viewModel;

            this.WhenActivated(d =>
            {
            });

            InitializeComponent();
        }

        private void CommunicationItemsListView_ItemInvoked(ItemsView sender, ItemsViewItemInvokedEventArgs e)
        {
            // Invoked items of any other type are ignored, and a null view model turns the call
            // into a no-op.
            if (e.InvokedItem is CommunicationItem item)
            {
                ViewModel?.SelectCommunicationItem.Execute(item);
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // A null event or a parameter of another type leaves the view model's arguments
            // unchanged.
            if (e?.Parameter is ChatCommunicationItemPageArgs args)
            {
                ViewModel?.SetArgs(args);
            }
        }
    }
}
