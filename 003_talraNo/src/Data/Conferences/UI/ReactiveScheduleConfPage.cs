using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Conferences.UI;

/// <summary>
/// Closes the generic reactive page base over ScheduleConfVm; adds no members.
/// </summary>
public class ReactiveScheduleConfPage : BaseSollavexReactivePage<ScheduleConfVm>
{
    public ReactiveScheduleConfPage()
    {
    }
}
