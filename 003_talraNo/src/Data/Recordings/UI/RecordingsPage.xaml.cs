using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Recordings.UI
{
    /// <summary>
    /// Represents a Recordings page on the UI with a corresponding tab.
    /// </summary>
    public class ReactiveRecordingsPage : BaseSollavexReactivePage<RecordingsPageVm>
    {
    }
}
