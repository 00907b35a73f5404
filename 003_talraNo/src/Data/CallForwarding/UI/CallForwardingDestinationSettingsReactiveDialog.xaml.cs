using _talraNo.Controls;

namespace _talraNo.Data.CallForwarding.UI;

/// <summary>
/// A closed, non-generic base type that the dialog's XAML can derive from.
/// </summary>
public class CallForwardingDestinationSettingsReactiveDialog : ReactiveContentDialog<CallForwardingDestinationSettingsVm>
{
    /// <summary>
    /// XAML creates the dialog through this parameterless constructor, so it must stay.
    /// </summary>
    public CallForwardingDestinationSettingsReactiveDialog() : base(null)
    {
    }
}
