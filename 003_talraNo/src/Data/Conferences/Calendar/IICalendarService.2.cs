using System.Collections.Generic;

namespace _talraNo.Data.Conferences.Calendar
{
    /// <summary>
    /// Both methods write a calendar file to the given path for the same event data and
    /// participants.
    /// </summary>
    public interface IICalendarService
    {
        void CreateNewEventFile(CalendarEventData data, IEnumerable<SelectedParticipant> participants, string pathToSave);
        void CreateRemovedEventFile(CalendarEventData data, IEnumerable<SelectedParticipant> participants, string pathToSave);
    }
}
