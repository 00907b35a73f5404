/*
 * Shows a dialog that stays open until its view model decides to close it. Clicking the primary or
 * secondary button cannot dismiss it; the dialog hides only when the view model's close stream
 * emits true.
 */
using _talraNo.Attached;
using _talraNo.Data;
using _talraNo.Data.Greeting.UI;
using _talraNo.Data.Util;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using ReactiveUI;
using ReactiveUI.Validation.Extensions;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml;
using WinRT;
using WinRT.Interop;

namespace _talraNo.Controls;

public sealed partial class RecordPromptDialog : ReactiveRecordPromptDialog
{
    public RecordPromptDialog(Func<IServiceScope, RecordPromptDialogVm> createModelFunc) : base(createModelFunc)
    {
        InitializeComponent();
        this.InitInstanceCounter();

        var schedulerProvider = Get<ISchedulerProvider>();

        // The subscription lives only while the view is active. False values are dropped.
        // ObserveOn moves Hide onto the main scheduler, because the stream may emit on another
        // thread.
        WhenActivated(subscription => ViewModel.CloseDialogStream
            .Where(success => success)
            .ObserveOn(schedulerProvider.Main)
            .Subscribe(_ => Hide())
            .DisposeWith(subscription));
    }

    private void ReactiveRecordPromptDialog_Closing(ContentDialog sender, ContentDialogClosingEventArgs args)
    {
        switch (args.Result)
        {
            case ContentDialogResult.Primary:
            case ContentDialogResult.Secondary:
                // Cancelling here keeps a button click from dismissing the dialog. Closing through
                // Hide reports ContentDialogResult.None, so it falls outside these cases and is
                // not blocked.
                args.Cancel = true;
                break;
        }
    }
}
