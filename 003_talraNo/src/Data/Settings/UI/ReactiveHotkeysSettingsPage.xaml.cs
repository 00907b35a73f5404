/*
 * Gives the hotkeys settings page a concrete type with no members of its own.
 */
using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Settings.UI;

public class ReactiveHotkeysSettingsPage : BaseSollavexReactivePage<HotkeysSettingsVm>
{
}
