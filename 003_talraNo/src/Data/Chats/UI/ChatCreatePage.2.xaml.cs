/*
 * Connects the chat-creation page to its view model: navigation arguments go to the view model,
 * while contact invocations and the number-search link run its commands; contact items take their
 * selectability from the view model.
 */
using _talraNo.Controls;
using _talraNo.Data.Chats.Entities;
using _talraNo.Data.Chats.Services;
using _talraNo.Data.Contacts;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using System.Reactive;

namespace _talraNo.Data.Chats.UI;

public sealed partial class ChatCreatePage : CreateChatPageReactive
{
    public ChatCreatePage()
    {
        var vm = App.GetReactiveVm<ChatCreatePageVm>();
        ViewModel = vm;

        this.WhenActivated(_ => { });

        InitializeComponent();
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        // A null or non-matching parameter returns early and leaves the view model's arguments
        // unchanged.
        if (e?.Parameter is not ChatCreatePageArgs args) { return; }

        ViewModel?.SetArgs(args);
    }

    private void ContactsListView_ItemInvoked(ItemsView _, ItemsViewItemInvokedEventArgs e)
    {
        // Invoked items that are not a ContactListItem are ignored.
        if (e.InvokedItem is ContactListItem contactListItem)
        {
            ViewModel?.NavigateWithSignleContact
                .Execute(contactListItem.ContactCardArgument);
        }
    }

    private void UserInputNumber_Click(Hyperlink sender, HyperlinkClickEventArgs args)
        => ViewModel?.NavigateBySearchNumber.Execute(Unit.Default);

    private void CreatContactListItem_Loaded(object sender, RoutedEventArgs e)
    {
        if (sender is ContactListItemControl control)
        {
            // Items are selectable only when SingleItem is false; with no view model the
            // comparison is false, so items stay unselectable.
            control.IsSelectable = ViewModel?.SingleItem == false;
        }
    }
}
