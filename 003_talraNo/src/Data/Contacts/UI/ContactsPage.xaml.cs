using _talraNo.Attributes;
using _talraNo.Data.Shell;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;

namespace _talraNo.Data.Contacts.UI;

/// <summary>
/// The phone book tab: the typed text searches it, the list loads more as it scrolls, and a contact opens
/// its card.
/// </summary>
[Navigate(GoBack = false)]
public sealed partial class ContactsPage : ContactsPageReactive
{
    private readonly INavigationService _navigationService;

    public ContactsPage()
    {
        _navigationService = App.GetService<INavigationService>();
        ViewModel = App.GetReactiveVm<ContactsPageVm>();
        // The empty block registers the view for activation, which activates the view model.
        this.WhenActivated((System.Action<System.IDisposable> _) => { });
        InitializeComponent();
    }

    private void ContactList_ItemInvoked(ItemsView sender, ItemsViewItemInvokedEventArgs args)
    {
        if (args.InvokedItem is ContactListItem item)
        {
            _navigationService.NavigateToContactPage(item.ContactCardArgument);
        }
    }
}
