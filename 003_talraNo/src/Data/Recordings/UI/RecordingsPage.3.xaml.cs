/*
 * Code-behind for the recordings page: it resolves a dialog factory and a view model, binds the
 * view model as the data context, and, while the page is active, answers three view-model
 * interactions with dialogs. Two of these show a scrollable information dialog with the supplied
 * text. The third asks the user to confirm a deletion and reports whether they chose the primary
 * button. A flyout handler closes menus that have no visible items.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Attributes;
using _talraNo.Behaviors;
using _talraNo.Data.Cdr;
using _talraNo.Data.Util;
using _talraNo.Resources;
using _talraNo.Utils;
using CommunityToolkit.WinUI.UI.Helpers;
using CommunityToolkit.WinUI.UI.Behaviors;
using Microsoft.UI.Content;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using ReactiveUI;
using _talraNo.Controls;
using Microsoft.UI.Xaml.Input;
using _talraNo.UI;
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Recordings.UI;

[Navigate(GoBack = false)]
public sealed partial class RecordingsPage : ReactiveRecordingsPage
{
    private readonly IDialogFactory _dialogFactory;

    public RecordingsPage()
    {
        _dialogFactory = App.GetService<IDialogFactory>();
        ViewModel = App.GetReactiveVm<RecordingsPageVm>();

        DataContext = ViewModel;

        // Each registration yields a disposable that WhenActivated disposes on deactivation, so
        // the handlers exist only while the page is active.
        this.WhenActivated(
            RegisterInformationInteractionHandler(ViewModel.TranscriptionDisplayingInteraction, "t_Transcription/Text")
        );

        this.WhenActivated(
            RegisterInformationInteractionHandler(ViewModel.ErrorDisplayingInteraction, "t_Error/Text")
        );

        this.WhenActivated(
            RegisterItemDeletionInteractionHandler(ViewModel)
        );
        
        InitializeComponent();
    }

    private Action<Action<IDisposable>> RegisterInformationInteractionHandler(IInteraction<string, Unit> interaction, string titleKey)
    {
        // The handler finishes only after the dialog closes and then sets Unit as output, so the
        // view model simply waits for the dismissal.
        return act => act(
            interaction.RegisterHandler(async interactionContext =>
            {
                await _dialogFactory.CreateScrollableInfoDialog(XamlRoot, titleKey, interactionContext.Input, "t_OK/Text").ShowAsync();
                interactionContext.SetOutput(Unit.Default);
            })
        );
    }
    
    private Action<Action<IDisposable>> RegisterItemDeletionInteractionHandler(RecordingsPageVm viewModel)
    {
        return act => act(
            viewModel.ItemDeletionInteraction.RegisterHandler(interactionContext =>
            {
                var contentDialog = _dialogFactory.CreateConfirmationDialog(XamlRoot, "t_Recording_DeleteConfirmMessage/Text", "t_Delete/Text", "t_Cancel/Text", "t_ConfirmAction/Text");
                // The merged stream shows the dialog and also watches whether deletion is allowed;
                // when that turns false, the open dialog is hidden, ShowAsync returns None, and
                // the output becomes false.
                return Observable.Merge(
                    Observable.FromAsync(async () =>
                    {
                        var result = await contentDialog.ShowAsync();
                        interactionContext.SetOutput(result == ContentDialogResult.Primary);
                        return Unit.Default;
                    }),
                    ViewModel.GetIsDeletionAllowedStream()
                        .WhereFalse()
                        .Select(_ =>
                        {
                            contentDialog.Hide();
                            return Unit.Default;
                        })
                );
            })
        );
    }
    
    private void MenuFlyout_OnInitialize(object sender, object e)
    {
        if (sender is not MenuFlyout menu)
        {
            return;
        }

        // A menu with no visible items would open empty, so it is closed at once.
        if (menu.Items.None(item => item.Visibility == Visibility.Visible))
        {
            menu.Hide();
        }
    }
}
