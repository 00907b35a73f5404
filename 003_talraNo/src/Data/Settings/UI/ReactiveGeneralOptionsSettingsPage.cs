using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Settings.UI;

/// <summary>
/// Closes the generic base over GeneralOptionsSettingsVm so the page binds to that view model.
/// </summary>
public class ReactiveGeneralOptionsSettingsPage : BaseSollavexReactivePage<GeneralOptionsSettingsVm>
{
    public ReactiveGeneralOptionsSettingsPage()
    {
    }
}
