/*
 * Page that gets its view model from the app, passes ChatTransferArgs received on navigation to
 * it, and runs the view model's AcceptChanges command with the contact card of an invoked contact
 * list item.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Constants;
using _talraNo.Data.Contacts;
using _talraNo.UI;
using ReactiveUI;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Chats.UI;

public sealed partial class ChatTransferPage : ChatTransferPageReactive
{
    public ChatTransferPage()
    {
        var vm = App.GetReactiveVm<ChatTransferPageVm>();
        DataContext = vm;
        ViewModel   = vm;

        this.WhenActivated((System.Action<System.IDisposable> _) => { });
        
        InitializeComponent();
    }

    protected override void OnNavigatedTo(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // Parameters of any other type are ignored, so the view model keeps whatever args it
        // already had.
        if (e.Parameter is ChatTransferArgs args)
        {
            ViewModel?.SetArgs(args);
        }
    }

    private void contactList_ItemInvoked(ItemsView sender, ItemsViewItemInvokedEventArgs args)
    {
        if (ViewModel is not { } vm)
        {
            return;
        }

        // Only ContactListItem entries start the command; any other invoked item does nothing.
        switch (args.InvokedItem)
        {
            case ContactListItem item:
                vm.AcceptChanges.CheckAndExecute(item.ContactCardArgument).Subscribe();
                break;
        }
    }
}
