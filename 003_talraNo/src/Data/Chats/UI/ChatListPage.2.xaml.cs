/*
 * Chat list page: its constructor gets a navigation service and a reactive view model from the
 * app's service container, and invoking a chat item opens that chat's page through the service.
 */
using System.Runtime.InteropServices.WindowsRuntime;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Input;
using Windows.System;
using _talraNo.Controls;
using _talraNo.Data.Shell;
using _talraNo.Attributes;
using _talraNo.Data.Chats.Chats;
using System.Windows.Input;
using ReactiveUI;

namespace _talraNo.Data.Chats.UI;

[Navigate(GoBack = false)]
public sealed partial class ChatListPage : ChatListPageReactive
{
    private readonly INavigationService _navigationService;

    public ChatListPage()
    {
        _navigationService = App.GetService<INavigationService>();

        // One view model instance goes to both DataContext and ViewModel, so both hold the same
        // object.
        var vm = App.GetReactiveVm<ChatListPageVm>();
        DataContext = vm;
        ViewModel = vm;

        this.WhenActivated(disposables => { });

        InitializeComponent();
    }

    private void ChatList_ItemInvoked(ItemsView sender, ItemsViewItemInvokedEventArgs args)
    {
        // Invoked items that are not ChatItem instances are ignored.
        if (args.InvokedItem is ChatItem chat)
        {
            _navigationService.NavigateToChatPage(chat.ProfileGuid, chat.Key, false);
        }
    }
}
