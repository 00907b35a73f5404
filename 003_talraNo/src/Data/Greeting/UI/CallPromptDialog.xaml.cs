/*
 * A dialog that stays open when its primary or secondary button is pressed, and hides itself when
 * the view model's close stream emits.
 */
using System;
using System.Reactive.Disposables;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml.Controls;
using _talraNo.Controls;
using _talraNo.Util;

namespace _talraNo.Data.Greeting.UI;

public sealed partial class CallPromptDialog : ReactiveCallPromptDialog
{
    public CallPromptDialog(
        Func<IServiceScope, CallPromptDialogVm> viewModelFactory) : base(viewModelFactory)
    {
        InitializeComponent();
        this.InitInstanceCounter<CallPromptDialog>(this);

        WhenActivated(subscription =>
        {
            // Disposed with the activation, so the Hide subscription ends when the dialog
            // deactivates.
            ViewModel.CloseDialogStream
                .Subscribe(_ => Hide())
                .DisposeWith(subscription);
        });
    }

    private void ReactiveCallPromptDialog_Closing(
        ContentDialog sender,
        ContentDialogClosingEventArgs args)
    {
        if (args.Result is ContentDialogResult.Primary or ContentDialogResult.Secondary)
        {
            // Stops button clicks from closing the dialog, while a close through Hide reports no
            // such result and goes through.
            args.Cancel = true;
        }
    }
}
