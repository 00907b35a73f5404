using _talraNo.Controls;

namespace _talraNo.Data.CallForwarding.UI;

public class CallForwardingIntervalSettingsReactiveDialog : ReactiveContentDialog<CallForwardingIntervalSettingsVm>
{
    /// <summary>
    /// XAML creates the dialog through this parameterless constructor, so it must stay.
    /// </summary>
    public CallForwardingIntervalSettingsReactiveDialog() : base(null)
    {
    }
}
