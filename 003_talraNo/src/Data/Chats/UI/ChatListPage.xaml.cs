/*
 * Binds the page to its view model and, on each activation, wires confirmation dialogs and in-app
 * notifications to the interactions and message streams of the nested block-number and chat-flyout
 * view models. The activation scope disposes all of these subscriptions when the page deactivates.
 * Invoking a chat item opens that chat's page.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
using _talraNo.Attributes;
using _talraNo.Controls;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Util;
using CommunityToolkit.WinUI;

namespace _talraNo.Data.Chats.UI;

[Navigate(GoBack = false)]
public sealed partial class ChatListPage
{
    private readonly INavigationService _navigationService = App.GetService<INavigationService>();
    private readonly ISchedulerProvider _schedulerProvider = App.GetService<ISchedulerProvider>();

    public ChatListPage()
    {
        // The data context is assigned before InitializeComponent, so it is already set when the
        // XAML content loads.
        DataContext = ViewModel;

        // Registration runs on every activation into the supplied disposable, so handlers are
        // released on deactivation rather than piling up across repeated navigations.
        this.WhenActivated(disposable => 
        {
            RegisterInteractionHandlers(disposable);
            RegisterNotificationHandler(disposable);
        });
       
        InitializeComponent();
        this.InitInstanceCounter<ChatListPage>();
    }

    private void RegisterInteractionHandlers(CompositeDisposable subscriptions)
    {
        RegisterItemDeletionInteractionHandler(ViewModel.ChatFlyoutMenuVm.ItemDeletionInteraction)
            .DisposeWith(subscriptions);
        RegisterNumberBlockInteractionHandler(ViewModel.BlockNumberVm.NumberBlockInteraction)
            .DisposeWith(subscriptions);
    }

    private void RegisterNotificationHandler(CompositeDisposable subscriptions)
    {
        // Errors from both nested view models are merged so one notification handler shows either;
        // success messages come only from the block-number view model.
        var errorMessageStream = Observable.Merge(
            ViewModel.BlockNumberVm.ErrorMessageStream,
            ViewModel.ChatFlyoutMenuVm.ErrorMessageStream);

        InAppNotification.RegisterInAppNotificationHandler(errorMessageStream,
            ViewModel.BlockNumberVm.SuccessMessageStream,
            PopupNotifier.NotificationQueue,
            _schedulerProvider)
            .DisposeWith(subscriptions);
    }

    private IDisposable RegisterNumberBlockInteractionHandler(ReactiveUI.IInteraction<Unit, InteractionResult> interaction)
    {
        // The interaction's Unit input is ignored; the four strings are resource keys, not literal
        // dialog text.
        return interaction.RegisterDialogInteractionHandler(_ =>
            _dialogFactory.CreateConfirmationDialog(XamlRoot,
                "t_BlockNumberConfirmation/Text",
                "t_Yes/Text",
                "t_Cancel/Text",
                "t_ConfirmAction/Text"), _dialogManager);
    }

    private IDisposable RegisterItemDeletionInteractionHandler(ReactiveUI.IInteraction<Unit, InteractionResult> interaction)
    {
        return interaction.RegisterDialogInteractionHandler(_ =>
            _dialogFactory.CreateConfirmationDialog(XamlRoot,
            "t_Chat_DeleteConfirmMessage/Text",
            "t_Delete/Text",
            "t_Cancel/Text",
            "t_ConfirmAction/Text"), _dialogManager);
    }

    private void ChatList_ItemInvoked(ItemsView sender, ItemsViewItemInvokedEventArgs args)
    {
        // Invoked items that are not ChatItem instances are ignored.
        if (args.InvokedItem is ChatItem chatItem)
        {
            _navigationService.NavigateToChatPage(chatItem.ProfileGuid, chatItem.Key);
        }
    }
}
