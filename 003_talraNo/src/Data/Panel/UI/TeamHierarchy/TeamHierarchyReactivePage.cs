using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Panel.UI.TeamHierarchy;

/// <summary>
/// Binds the shared reactive page base to TeamHierarchyVm; adds no behaviour.
/// </summary>
public class TeamHierarchyReactivePage : BaseSollavexReactivePage<TeamHierarchyVm>
{
    public TeamHierarchyReactivePage()
    {
        
    }
}
