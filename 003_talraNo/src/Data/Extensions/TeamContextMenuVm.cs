using _talraNo.Data.Util.DebugTools;
using ReactiveUI;
using _talraNo.Data.Panel;
using _talraNo.Data.Panel.UI;

namespace _talraNo.Data.Extensions;

/// <summary>
/// Context menu view model for the team page, exposing actions on colleagues' active calls.
/// </summary>
public sealed class TeamContextMenuVm : ReactiveObject
{
    private readonly ExtensionsActiveCallsHandler _activeCallsHandler;
    public ActiveCallActionsVm ActiveCallActionsVm { get; }

    /// <summary>
    /// Counts live instances of this view model.
    /// </summary>
    private readonly InstanceCounter<TeamContextMenuVm> _counter = new();

    public TeamContextMenuVm(
        ExtensionsActiveCallsHandler activeCallsHandler,
        ActiveCallActionsVm activeCallActionsVm
    )
    {
        _activeCallsHandler = activeCallsHandler;
        ActiveCallActionsVm = activeCallActionsVm;
    }

    /// <summary>
    /// Yields the actions available for the given active call on the profile identified by guid.
    /// </summary>
    public IObservable<ActiveCallActions> GetContextMenuItems(string guid, ACallId connectionId)
    {
        return _activeCallsHandler.GetActiveCallActions(guid, connectionId);
    }
}
