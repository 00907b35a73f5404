/*
 * Builds the call-quality report dialog, attaches it to the caller's XamlRoot and hands the report
 * arguments to its view model.
 */
using _talraNo.Controls;
using _talraNo.Convertors;
using Microsoft.UI.Xaml;
using ReactiveUI;

namespace _talraNo.Data.CallHistory.UI;

/// <summary>
/// This closed, non-generic base lets the XAML partial class derive from the generic dialog type.
/// </summary>
public class ReactiveCallQualityReportDialog : ReactiveContentDialog<CallQualityReportVm>
{
    public ReactiveCallQualityReportDialog() : base(null)
    {
    }
}

public sealed partial class CallQualityReportDialog : ReactiveCallQualityReportDialog
{
    public CallQualityReportDialog(XamlRoot xamlRoot, CallQualityReportArgs args)
    {
        InitializeComponent();
        this.InitInstanceCounter(this);

        XamlRoot = xamlRoot;
        ViewModel.Args = args;
    }
}
