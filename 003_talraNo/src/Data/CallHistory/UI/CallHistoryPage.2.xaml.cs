/*
 * Code-behind for the call history page: it gets its view model and a dialog factory from the
 * app's services and uses the view model as the page's data context. Clicking an entry asks the
 * view model to call that entry's number and name. Deleting one entry or all entries first shows a
 * confirmation dialog and runs the view model's command only when the user confirms.
 */
using System;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Disposables;
using _talraNo.Attributes;
using _talraNo.Controls;
using _talraNo.Data.Audio;
using _talraNo.Data.CallHistory;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Contacts.UI;
using _talraNo.Data.Util;
using _talraNo.FluentDialog;
using _talraNo.Infrastructure;
using _talraNo.UI;
using _talraNo.UI.Controls;
using _talraNo.Utilities;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using WinRT;

namespace _talraNo.Data.CallHistory.UI;

[Navigate(GoBack = false)]
public sealed partial class CallHistoryPage : ReactiveCallHistoryPage
{
    private readonly IDialogFactory _dialogFactories;

    public CallHistoryPage()
    {
        ViewModel = App.GetReactiveVm<CallHistoryPageVm>();
        _dialogFactories = App.GetService<IDialogFactory>();
        // Set before InitializeComponent so that bindings built from markup can already find the
        // view model.
        DataContext = ViewModel;
        this.WhenActivated(disposable => { });
        InitializeComponent();
    }

    private void MakeCallOnItemClick(ItemsView sender, ItemsViewItemInvokedEventArgs e)
    {
        // Invoked items that are not CallHistoryItem are ignored.
        if (e.InvokedItem is CallHistoryItem callHistoryItem)
            ViewModel?.MakeCall?.Execute((callHistoryItem.Number, callHistoryItem.Name));
    }

    private async void MenuFlyoutItem_DeleteClick(object sender, RoutedEventArgs e)
    {
        var confBox = _dialogFactories.CreateConfirmationDialog(
            XamlRoot,
            "t_CallHistory_DeleteConfirmMessage/Text",
            "t_Delete/Text",
            "t_Cancel/Text",
            "t_ConfirmAction/Text");

        var answer = await confBox.ShowAsync();
        // Only the primary button confirms; Cancel or closing the dialog deletes nothing. The menu
        // item's Tag is passed to Delete unchanged.
        if (answer == ContentDialogResult.Primary)
            if (e.OriginalSource is MenuFlyoutItem menuItem)
                ViewModel?.Delete?.Execute(menuItem.Tag);
    }

    private async void DeleteAllButton_Click(object sender, RoutedEventArgs e)
    {
        var confBox = _dialogFactories.CreateConfirmationDialog(
            XamlRoot,
            "t_AllRecentsDeleteConfirm/Text",
            "t_Delete/Text",
            "t_Cancel/Text",
            "t_ConfirmAction/Text");

        var answer = await confBox.ShowAsync();
        // Unit.Default is passed because DeleteAll needs no argument.
        if (answer == ContentDialogResult.Primary)
            ViewModel?.DeleteAll?.Execute(Unit.Default);
    }
}
