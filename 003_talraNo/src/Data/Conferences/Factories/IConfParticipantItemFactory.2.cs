using System;

namespace _talraNo.Data.Conferences.Factories
{
    /// <summary>
    /// Schedule items get an emails-only stream so they can react when that filter changes.
    /// </summary>
    public interface IConfParticipantItemFactory
    {
        IConfParticipantItem Create(string profileGuid, IConfParticipant participant, bool isVideo);
        ScheduleConfParticipantItem CreateScheduleItem(SelectedParticipant selectedParticipant, IObservable<bool> onlyEmailsStream);
    }
}
