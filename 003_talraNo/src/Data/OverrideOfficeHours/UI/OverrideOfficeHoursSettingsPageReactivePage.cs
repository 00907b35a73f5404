using _talraNo.Data.Util.ReactiveUI;
using ReactiveUI;

namespace _talraNo.Data.OverrideOfficeHours.UI;

/// <summary>
/// Non-generic subclass closes the generic base over the settings view model.
/// </summary>
public class OverrideOfficeHoursSettingsPageReactivePage : BaseSollavexReactivePage<OverrideOfficeHoursSettingsVm>
{
    public OverrideOfficeHoursSettingsPageReactivePage()
    {
    }
}
