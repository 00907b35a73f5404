/*
 * Shows the chat transfer view: the app supplies a reactive view model, navigation hands it a
 * ChatTransferArgs, and invoking a contact runs its accept command once.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

public sealed partial class ChatTransferPage : ChatTransferPageReactive
{
    public ChatTransferPage()
    {
        var vm = App.GetReactiveVm<ChatTransferPageVm>();
        DataContext = vm;
        ViewModel = vm;
        this.WhenActivated(_ => { });

        InitializeComponent();
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);

        // Other navigation parameters are ignored, so the view model keeps whatever arguments it
        // already had.
        if (e.Parameter is ChatTransferArgs { } args)
        {
            ViewModel?.SetArgs(args);
        }
    }

    private void contactList_ItemInvoked(ItemsView sender, ItemsViewItemInvokedEventArgs args)
    {
        if (ViewModel is not { } vm) return;
        
        // Only the current CanExecute value is read; if it is false or the item is not a
        // ContactListItem, nothing runs.
        vm.AcceptChanges.CanExecute
            .Take(1)
            .Where(x => x)
            .SwitchMap(_ => args.InvokedItem is ContactListItem contact ? vm.AcceptChanges.Execute(contact.ContactCardArgument) : Observable.Empty<Unit>())
            .Subscribe();
    }
}
