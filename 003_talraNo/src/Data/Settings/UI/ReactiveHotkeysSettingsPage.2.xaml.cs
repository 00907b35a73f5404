using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Settings.UI;

/// <summary>
/// Binds the hotkeys settings view model to the reactive page base.
/// </summary>
public class ReactiveHotkeysSettingsPage : BaseSollavexReactivePage<HotkeysSettingsVm>;
