using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Settings.UI
{
    /// <summary>
    /// Concrete page type bound to SettingsMenuVm, with no members of its own.
    /// </summary>
    public class ReactiveSettingsMenuPage : BaseSollavexReactivePage<SettingsMenuVm>
    {
    }
}
