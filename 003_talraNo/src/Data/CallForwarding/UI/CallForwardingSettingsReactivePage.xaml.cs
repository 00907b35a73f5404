using ReactiveUI;

namespace _talraNo.Data.CallForwarding.UI;

/// <summary>
/// A non-generic subclass, since XAML cannot name a generic type as a page's base.
/// </summary>
public class CallForwardingSettingsReactivePage : ReactivePage<CallForwardingSettingsVm>;
