/*
 * Shows a dialog tied to the given XamlRoot, hands its arguments to the view model, and closes
 * only after the view model's ChangeStatus reports success. Pressing the primary button is blocked
 * from closing, so the dialog stays open while the change runs. The subscription lasts only while
 * the view is activated.
 */
using System;
using System.Reactive.Disposables;
using _talraNo.Data.Util.Wrappers;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
using Serilog;

namespace _talraNo.Data.FwProfiles;

public sealed partial class SelectFwProfileDialog : ReactiveSelectFwProfileDialog
{
    public SelectFwProfileDialog(XamlRoot xamlRoot, SelectFwProfileDialogVmArgs args)
    {
        InitializeComponent();
        // WinUI 3 content dialogs need a XamlRoot before they can be shown.
        XamlRoot = xamlRoot;
        ViewModel!.Args = args;
        this.InitInstanceCounter();

        WhenActivated(
            subscriptions =>
            {
                ViewModel
                    .ChangeStatus.Subscribe(result =>
                    {
                        // A failed result leaves the dialog open so the user can retry or cancel.
                        if (result.IsSuccess())
                        {
                            // A programmatic Hide closes with result None, so the Closing handler
                            // below does not cancel it.
                            Hide();
                        }
                    })
                    .DisposeWith(subscriptions);
            }
        );
    }

    private void ReactiveSelectFwProfileDialog_Closing(ContentDialog sender, ContentDialogClosingEventArgs args)
    {
        //Keep the dialog open when the primary button is clicked; it hides itself once the change succeeds
        if (args.Result == ContentDialogResult.Primary)
        {
            args.Cancel = true;
        }
    }
}
