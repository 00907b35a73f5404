/*
 * Connects the dialog to its view model: presses on the version text run the counting command, and
 * each value from the close stream hides the dialog.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.WinUI;
using Windows.UI.ViewManagement;
using Microsoft.UI.Xaml.Controls;
using static _talraNo.App;

namespace _talraNo.Controls;

public sealed partial class AboutDialog : ReactiveAboutDialog
{
    public AboutDialog()
    {
        InitializeComponent();

        // The bindings exist only while the dialog is active, so reopening it does not stack
        // duplicate handlers.
        WhenActivated(subscription =>
        {
            Observable.FromEventPattern(VersionText, "PointerPressed")
                .Select(_ => System.Reactive.Unit.Default)
                .InvokeCommand(ViewModel.IncreaseCounter)
                .DisposeWith(subscription);

            ViewModel.CloseDialogStream
                .Subscribe(_ => { Hide(); })
                .DisposeWith(subscription);
        });
    }
}
