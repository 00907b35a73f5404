/*
 * Connects this page to two view-model interactions. One shows a save picker for an .ics file and
 * returns the chosen path. The other asks the user, after a conference is created, whether to
 * download that file, and returns the answer as a bool. The picker handler is registered once in
 * the constructor and disposed with _subscriptions, while the dialog handler is registered anew on
 * each activation.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
using Windows.Storage.Pickers;
using WinRT.Interop;
using WinUIEx;
using _talraNo.Data.Util;

namespace _talraNo.Data.Conferences.UI;

public sealed partial class ScheduleConfPage
{
    private readonly ILocalizationService _localizationService;

    public ScheduleConfPage()
    {
        InitializeComponent();
        this.InitInstanceCounter();

        _localizationService = this.Get<ILocalizationService>();
        RegisterSaveIcsFilePicker();
        RegisterCreateIcsConfirmation();
    }

    private void RegisterSaveIcsFilePicker()
    {
        ViewModel.SaveIcsFilePicker.RegisterHandler(async ctx =>
        {
            var savePicker = new FileSavePicker
            {
                SuggestedFileName = ctx.Input
            };

            savePicker.FileTypeChoices.Add("iCalendar event", [".ics"]);

            // In a desktop WinUI app the picker must be bound to a window handle before it is
            // shown.
            InitializeWithWindow.Initialize(savePicker, App.MainWindow.GetWindowHandle());
            var file = await savePicker.PickSaveFileAsync();
            // Cancelling the picker yields a null file, so the interaction receives a null path.
            ctx.SetOutput(file?.Path);
        })
        .DisposeWith(_subscriptions);
    }

    private void RegisterCreateIcsConfirmation()
    {
        // Registering inside WhenActivated disposes the handler on deactivation, so each
        // activation holds exactly one handler.
        this.WhenActivated(subscriptions =>
        {
            ViewModel.CreateIcsFileDialog.RegisterHandler(async (context) =>
            {
                var name = context.Input;

                var dialog = _dialogFactory.CreateConfirmationDialogExt(
                    this.XamlRoot,
                    _localizationService.GetString("t_ConfCreated/Text", name),
                    _localizationService.GetString("t_SaveIcsText/Text"),
                    "t_Download/Text",
                    "t_Cancel/Text"
                );

                HideDialogOnNavigation(dialog);

                var result = await dialog.ShowAsync();

                // Only the primary (Download) button yields true; Cancel or any other close yields
                // false.
                context.SetOutput(result == ContentDialogResult.Primary ? true : false);
            })
            .DisposeWith(subscriptions);
        });
    }
}
