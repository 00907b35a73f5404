using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.CallHistory.UI;

/// <summary>
/// Class to provide IViewFor&lt;VM&gt; implementation for ReactiveCallHistoryPage.
/// </summary>
public class ReactiveCallHistoryPage : BaseSollavexReactivePage<CallHistoryPageVm>
{
}
