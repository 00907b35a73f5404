/*
 * Writes calendar event files to pathToSave from event data and participants, with one method for
 * new events and one for removed events.
 */
namespace _talraNo.Data.Conferences.Calendar;

using System.Collections.Generic;

public interface IICalendarService
{
    void CreateNewEventFile(CalendarEventData data, IEnumerable<SelectedParticipant> participants, string pathToSave);
    void CreateRemovedEventFile(CalendarEventData data, IEnumerable<SelectedParticipant> participants, string pathToSave);
}
