using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Settings.UI;

/// <summary>
/// This class adds nothing beyond binding the base page to BehaviorOptionsSettingsVm.
/// </summary>
public class ReactiveBehaviorOptionsSettingsPage : BaseSollavexReactivePage<BehaviorOptionsSettingsVm>
{
        public ReactiveBehaviorOptionsSettingsPage() { }
}
