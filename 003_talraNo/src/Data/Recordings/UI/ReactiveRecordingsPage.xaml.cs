/*
 * Typed ReactiveUI page for RecordingsPageVm with no added behavior.
 */
using ReactiveUI;


namespace _talraNo.Data.Recordings.UI;

public class ReactiveRecordingsPage : ReactivePage<RecordingsPageVm>
{
    public ReactiveRecordingsPage()
    {
    }
}
