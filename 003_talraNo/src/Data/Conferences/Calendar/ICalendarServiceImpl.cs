using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using Ical.Net;
using Ical.Net.CalendarComponents;
using Ical.Net.DataTypes;
using Ical.Net.Serialization;

namespace _talraNo.Data.Conferences.Calendar;

public class ICalendarServiceImpl(IConstantProvider constantProvider) : IICalendarService
{
    /// <summary>
    /// Writes a single-event calendar file that invites participants having a usable e-mail
    /// address.
    /// </summary>
    public void CreateNewEventFile(CalendarEventData data, IEnumerable<SelectedParticipant> participants, string pathToSave)
    {
        CalendarEvent calendarEvent = CreateEvent(data);
        
        List<Attendee> attendees = GetAttendees(participants);
        // When no participant has a usable address, the event is written without attendees.
        if (attendees.IsNotEmpty())
        {
            calendarEvent.Attendees = attendees;
        }
        
        Ical.Net.Calendar calendar = CreateCalendar();
        calendar.Events.Add(calendarEvent);
        
        SaveToFile(calendar, pathToSave);
    }

    /// <summary>
    /// The participants are not used; the file holds only the event details.
    /// </summary>
    public void CreateRemovedEventFile(CalendarEventData data, IEnumerable<SelectedParticipant> participants, string pathToSave)
    {   
        Ical.Net.Calendar calendar = CreateCalendar();
        calendar.Method = "CANCEL";
        CalendarEvent calendarEvent = CreateEvent(data);
        calendarEvent.Status = "CANCELLED";
        calendar.Events.Add(calendarEvent);

        SaveToFile(calendar, pathToSave);
    }

    private static List<Attendee> GetAttendees(IEnumerable<SelectedParticipant> participants)
    {
        List<Attendee> attendees = [];
        foreach (SelectedParticipant participant in participants)
        {
            // Only the first e-mail entry of each participant is used.
            string? email = participant.Items.FirstOrDefault(ci => ci.Type == CommunicationType.Email)?.Value;
            if (string.IsNullOrEmpty(email))
            {
                continue;
            }

            // Addresses that cannot form a valid mailto URI are skipped instead of failing the
            // whole file.
            if (!Uri.TryCreate(Uri.UriSchemeMailto + ":" + email, UriKind.Absolute, out var uri))
            {
                continue;
            }
            
            Attendee a = new Attendee
            {
                CommonName = participant.Contact?.GetDisplayName(false, false) ?? string.Empty,
                Rsvp = true,
                Value = uri,
            };

            attendees.Add(a);
        }

        return attendees;
    }

    private static void SaveToFile(Ical.Net.Calendar calendar, string pathToSave)
    {
        ComponentSerializer serializer = new ComponentSerializer();
        string calStr = serializer.SerializeToString(calendar);
        // An existing file at the path is overwritten.
        File.WriteAllText(pathToSave, calStr);
    }
    
    private Ical.Net.Calendar CreateCalendar()
    {
        return new Ical.Net.Calendar
        {
            ProductId = constantProvider.UserAgentAppName,
            Version = constantProvider.Version,
        };
    }

    private static CalendarEvent CreateEvent(CalendarEventData data)
    {
        CalendarEvent ev = new CalendarEvent();
        ev.Uid = CreateUid(data);
        // Times are stored in UTC, so the offset of the input does not matter.
        ev.Start = new CalDateTime(data.StartDate.UtcDateTime);
        ev.End = new CalDateTime(data.EndDate.UtcDateTime);
        ev.Summary = data.Title;
        ev.Description = data.Description;
        return ev;
    }

    private static string CreateUid(CalendarEventData data)
    {
        string key = $"{data.StartDate.UtcDateTime:O}|{data.EndDate.UtcDateTime:O}|{data.Title}";
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key)));
    }
}
