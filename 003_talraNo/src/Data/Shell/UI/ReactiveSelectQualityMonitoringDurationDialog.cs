using _talraNo.Controls;

namespace _talraNo.Data.Shell.UI;

/// <summary>
/// Dialog shell whose view model is SelectQualityMonitoringDurationVm; it passes null to the base
/// constructor.
/// </summary>
public class ReactiveSelectQualityMonitoringDurationDialog : ReactiveContentDialog<SelectQualityMonitoringDurationVm>
{
    public ReactiveSelectQualityMonitoringDurationDialog()
        : base(null)
    {
    }
}
