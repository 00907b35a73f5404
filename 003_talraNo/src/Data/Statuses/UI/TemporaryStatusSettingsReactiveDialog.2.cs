using _talraNo.Controls;

namespace _talraNo.Data.Statuses.UI;

/// <summary>
/// Dialog shell whose view model is TemporaryStatusSettingsVm; it passes null to the base
/// constructor.
/// </summary>
public class TemporaryStatusSettingsReactiveDialog
    : ReactiveContentDialog<TemporaryStatusSettingsVm>
{
    public TemporaryStatusSettingsReactiveDialog()
        : base(null)
    {
    }
}
