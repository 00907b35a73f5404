/*
 * A WinUI page whose ViewModel is typed as SpecificQueueParticipantsPageVm.
 */
using ReactiveUI;
using ReactiveUI.WinUI;

namespace _talraNo.Data.Panel.UI
{
    public class SpecificQueueParticipantsPageReactive : ReactivePage<SpecificQueueParticipantsPageVm>
    {
        public SpecificQueueParticipantsPageReactive()
        {
        }
    }
}
