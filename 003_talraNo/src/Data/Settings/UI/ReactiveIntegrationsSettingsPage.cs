using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Settings.UI;

/// <summary>
/// Page type for integration settings, bound to IntegrationsSettingsVm through the base page.
/// </summary>
public class ReactiveIntegrationsSettingsPage : BaseSollavexReactivePage<IntegrationsSettingsVm>
{
}
