/*
 * Connects the page's view model to the dialogs, file picker and in-app notifications it requests.
 * The constructor loads the XAML, resolves a scheduler provider from the app's services and binds
 * DataContext to ViewModel. Each time the page is activated, it registers one handler for each
 * view model interaction and for the error stream. Each returned subscription is added to that
 * activation's CompositeDisposable, so it is released when the page deactivates.
 */
using System.CodeDom.Compiler;
using _talraNo.Behaviors;
using _talraNo.Controls;
using _talraNo.Controls.Selectors;
using _talraNo.Data.Contacts;
using _talraNo.Data.Greeting.UI;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using System;
using System.Collections.Immutable;
using System.Reactive.Disposables;
using Windows.Storage.Pickers;
using _talraNo.Attached;

namespace _talraNo.Data.OverrideOfficeHours.UI;

[_talraNo.Attributes.Navigate(GoBack = true)]
public sealed partial class OverrideOfficeHoursSettingsPage : OverrideOfficeHoursSettingsPageReactivePage
{
    private readonly ISchedulerProvider _schedulerProvider;
    
    public OverrideOfficeHoursSettingsPage()
    {
        this.InitializeComponent();
        this.InitInstanceCounter(this);

        // Resolved in the constructor because RegisterNotificationHandler passes it to the
        // notification handler, which runs only after activation.
        _schedulerProvider = App.GetService<ISchedulerProvider>();

        // XAML bindings then resolve against the same ViewModel instance whose interactions are
        // handled below.
        DataContext = ViewModel;

        // Runs again on every activation, so the handlers are registered again after each
        // deactivation has disposed them.
        this.WhenActivated(subscriptions =>
        {
            RegisterNotificationHandler(subscriptions);
            RegisterInteractionHandlers(subscriptions);
        });
    }

    private void RegisterInteractionHandlers(System.Reactive.Disposables.CompositeDisposable subscriptions)
    {
        RegisterRecordingCreationHandler(ViewModel!.RecordPromptDialog)
            .DisposeWith(subscriptions);

        RegisterCallForPromptHandler(ViewModel!.PromptCallDialog)
            .DisposeWith(subscriptions);

        // The picker opens in the music library and shows only .wav files.
        ViewModel!.FilePicker
            .RegisterFilePickerHandler(PickerLocationId.MusicLibrary, new[] { ".wav" })
            .DisposeWith(subscriptions);

        RegisterItemDeletionInteractionHandler(ViewModel!.ItemDeletionInteraction)
            .DisposeWith(subscriptions);
    }

    private void RegisterNotificationHandler(System.Reactive.Disposables.CompositeDisposable subscriptions)
    {
        // Errors pushed on ErrorMessageStream are queued onto PopupNotifier.NotificationQueue,
        // using the scheduler resolved in the constructor.
        ViewModel!.ErrorMessageStream!
            .RegisterInAppNotificationHandler(
                PopupNotifier.NotificationQueue,
                _schedulerProvider
            ).DisposeWith(subscriptions);
    }

    private System.IDisposable RegisterItemDeletionInteractionHandler(IInteraction<System.Reactive.Unit, InteractionResult> interaction)
    {
        // A new confirmation dialog is built for each deletion request and attached to this page's
        // XamlRoot.
        return interaction.RegisterDialogInteractionHandler(_ => _dialogFactory.CreateConfirmationDialog(
            XamlRoot!,
            "t_AreYouSureYouWantToDeletePrompt/Text",
            "t_Delete/Text",
            "t_Cancel/Text",
            "t_ConfirmAction/Text"), _dialogManager);
    }

    private System.IDisposable RegisterRecordingCreationHandler(
        IInteraction<System.Reactive.Unit, InteractionResult<string>> interaction)
    {
        return interaction.RegisterDialogInteractionHandler(profileType =>
            {
                // The dialog's view model is taken from the IPromptDialogFactory of the service
                // scope the dialog supplies, not built by the page.
                return new RecordPromptDialog(scope => scope.ServiceProvider.GetRequiredService<IPromptDialogFactory>().CreateOverrideOfficeHoursDialogVm())
                {
                    XamlRoot = XamlRoot!
                };
            }, dialog =>
            {
                // The interaction's string result is the file name from FileValidationVm. Any
                // other view model type throws InvalidOperationException.
                if (dialog.ViewModel is RecordPromptDialogVm vm)
                {
                    return vm.FileValidationVm.FileName;
                }

                throw new InvalidOperationException("View model is not RecordPromptDialogVm");
            },
            _dialogManager,
            true);
    }
    
    private System.IDisposable RegisterCallForPromptHandler(IInteraction<System.Reactive.Unit, InteractionResult> interaction)
    {
        return interaction.RegisterDialogInteractionHandler(_ =>
            {
                // Follows the same pattern as the recording dialog, but the result carries no
                // value.
                return new CallPromptDialog(scope => scope.ServiceProvider.GetRequiredService<IPromptDialogFactory>().CreateOverrideOfficeHoursCallPromptDialogVm())
                {
                    XamlRoot = this.XamlRoot!,
                };
            }, _dialogManager);
    }
}
