/*
 * Builds the dialog from its markup, calls InitInstanceCounter, then attaches it to the caller's
 * XamlRoot; ShellPageReactive fixes ReactivePage to ShellVM.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Shell.UI;

public sealed partial class SelectQualityMonitoringDurationDialog
    : ReactiveSelectQualityMonitoringDurationDialog {
    public SelectQualityMonitoringDurationDialog(XamlRoot xamlRoot) {
        InitializeComponent();
        this.InitInstanceCounter();
        XamlRoot = xamlRoot;
    }
}

/// <summary>
/// Gives ReactivePage a non-generic subclass with ShellVM as its view model type.
/// </summary>
public class ShellPageReactive : ReactiveUI.ReactivePage<ShellVM>;
