/*
 * Concrete dialog type bound to TemporaryStatusSettingsVm, passing null to the reactive dialog
 * base.
 */
using Microsoft.UI.Xaml;
using _talraNo.Controls;

namespace _talraNo.Data.Statuses.UI;

public class TemporaryStatusSettingsReactiveDialog : ReactiveContentDialog<TemporaryStatusSettingsVm>
{
    public TemporaryStatusSettingsReactiveDialog() : base(null)
    {
    }
}
