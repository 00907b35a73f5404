// PBX stand-in: the active conferences. One conference (pin 4321) runs with the test user in it; it
// is sent with the user's MyInfo (request 102). Conference changes (121: add a number, drop or mute a
// participant, delete the conference) change it, and the whole list goes to the session's channel.
// Scheduling: 135 gives a template (a free pin, starting in an hour), 133 schedules an audio
// conference (it joins the list, not yet active) or deletes it, 153 schedules or deletes a web
// meeting (its pin, join link and e-mail text come back), and 134 gives a schedule by id and pin.
// The PBX's conference extension (700) is found by a phone-book lookup (104) that asks for it.
// Joining the user's calls (136, by local connection, e.g. the desk phone's) puts their other
// parties into the user's private conference (pin "*" and the extension), made with the first one.
using System.Runtime.CompilerServices;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace Pbx;

public static class Conferences
{
    private static readonly object Gate = new();
    private static readonly List<ConferenceState> Active = [];
    private static int _nextParticipantId = 1;
    private static readonly Dictionary<int, RequestUpsertScheduledConference> Schedules = [];
    private static int _nextSchedule = 100;
    private static bool _lookupJoined;

    [ModuleInitializer]
    internal static void Register()
    {
        var conf = new ConferenceState
        {
            Id = 1, Name = "Team", PinCode = "4321", IsActive = true, OwnedBy = "2000",
            Participants = new ConferenceParticipants()
        };
        conf.Participants.Items.Add(Participant("1000", "Me"));
        Active.Add(conf);

        var myInfo = Handlers.ById[102];
        Handlers.ById[102] = call =>
        {
            var reply = myInfo(call);
            JoinLookup();
            Push(call);
            return reply;
        };
        Handlers.ById[121] = Change;
        Handlers.ById[136] = JoinCall;
        Handlers.ById[135] = Template;
        Handlers.ById[133] = Schedule;
        Handlers.ById[153] = WebMeeting;
        Handlers.ById[134] = GetSchedule;
    }

    /// <summary>
    /// Once, at the first MyInfo: the phone book's lookup (registered after this module) also
    /// gives the conference extension when SysExtsMask asks for it (bit 0x20) and the search text fits.
    /// </summary>
    private static void JoinLookup()
    {
        lock (Gate)
        {
            if (_lookupJoined || !Handlers.ById.TryGetValue(104, out var lookup)) return;
            _lookupJoined = true;
            Handlers.ById[104] = call =>
            {
                var reply = lookup(call);
                var r = call.Request.LookupContact;
                var input = r.Input?.Trim() ?? "";
                if ((r.SysExtsMask & 0x20) != 0 && reply.LookupResult != null
                    && (input.Length == 0 || "700".Contains(input) || "Conference".Contains(input, StringComparison.OrdinalIgnoreCase)))
                {
                    reply.LookupResult.Entries.Add(new Contact { Id = 700, ExtensionNumber = "700", FirstName = "Conference", DnType = DnType.Conference });
                    reply.LookupResult.TotalCount++;
                }
                return reply;
            };
        }
    }

    private static GenericMessage JoinCall(PbxRequest call)
    {
        var r = call.Request.JoinCallParticipantsToConference;
        if (!DeskPhone.Calls.TryGetValue(r.LocalConnectionId, out var lc))
            return Handlers.Ack(false, $"No connection {r.LocalConnectionId}");
        var me = call.Pbx.Options.Extension;
        lock (Gate)
        {
            var conf = Active.Find(c => c.PinCode == "*" + me);
            if (conf == null)
            {
                conf = new ConferenceState
                {
                    Id = _nextSchedule++, PinCode = "*" + me, IsActive = true, OwnedBy = me, Participants = new ConferenceParticipants()
                };
                conf.Participants.Items.Add(Participant(me, "Me"));
                Active.Add(conf);
            }
            conf.Participants.Items.Add(Participant(lc.OtherPartyDn, lc.OtherPartyDisplayName));
        }
        Push(call);
        return Handlers.Ack(true);
    }

    private static string Utc(System.DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss");

    private static GenericMessage Template(PbxRequest call)
    {
        var start = System.DateTime.UtcNow.AddHours(1);
        lock (Gate)
            return new RequestUpsertScheduledConference
            {
                ConferencePIN = (5000 + _nextSchedule).ToString(), StartAtUTC = Utc(start), EndAtUTC = Utc(start.AddMinutes(30)),
                Moderators = call.Pbx.Options.Extension, CalendarType = CalendarServiceType.Ics
            }.ToGm();
    }

    private static GenericMessage Schedule(PbxRequest call)
    {
        var r = call.Request.ScheduleConferenceRequest;
        lock (Gate)
        {
            if (r.DeleteSchedule)
            {
                Schedules.Remove(r.Id);
                Active.RemoveAll(c => c.ScheduleID == r.Id);
            }
            else
            {
                r.Id = _nextSchedule++;
                Schedules[r.Id] = r;
                Active.Add(new ConferenceState
                {
                    Id = r.Id, ScheduleID = r.Id, Name = r.Name, Description = r.Description, PinCode = r.ConferencePIN,
                    StartAt = r.StartAtUTC, EndAt = r.EndAtUTC, IsScheduled = true, OwnedBy = call.Pbx.Options.Extension,
                    Participants = new ConferenceParticipants()
                });
            }
        }
        Push(call);
        return Handlers.Ack(true);
    }

    private static GenericMessage WebMeeting(PbxRequest call)
    {
        var r = call.Request.UpsertWebMeeting;
        lock (Gate)
        {
            if (r.Action == ActionType.Delete)
            {
                Schedules.Remove(r.Id);
                return Handlers.Ack(true);
            }
            r.Id = _nextSchedule++;
            r.Pin = (5000 + r.Id).ToString();
            r.JoinLink = $"{call.Origin}/meet/{r.Pin}";
            r.EmailBody = $"<p>Join the meeting: <a href=\"{r.JoinLink}\">{r.JoinLink}</a></p>";
            var start = System.DateTime.ParseExact(r.StartAtUTC, "yyyy-MM-dd HH:mm:ss", null);
            Schedules[r.Id] = new RequestUpsertScheduledConference
            {
                Id = r.Id, ConferencePIN = r.Pin, StartAtUTC = r.StartAtUTC, EndAtUTC = Utc(start.AddMinutes(r.Duration)),
                Name = r.Name, Description = r.Description, CalendarType = r.CalendarType, EmailBody = r.EmailBody,
                webMeetingScheduleState = r
            };
            return new WebMeetingState { Id = r.Id, Pin = r.Pin, EmailBody = r.EmailBody, JoinLink = r.JoinLink }.ToGm();
        }
    }

    private static GenericMessage GetSchedule(PbxRequest call)
    {
        var r = call.Request.GetSchedule;
        lock (Gate)
            return Schedules.TryGetValue(r.Id, out var s) && s.ConferencePIN == r.PinCode
                ? s.ToGm()
                : Handlers.Ack(false, $"No schedule {r.Id} with pin {r.PinCode}");
    }

    private static ConferenceParticipant Participant(string number, string name) => new()
        { Id = _nextParticipantId++, Number = number, DisplayName = name, Status = ConferenceParticipantStatus.Connected };

    private static void Push(PbxRequest call)
    {
        var list = new MyPhone.Notifications.Conferences { Action = ActionType.FullUpdate };
        lock (Gate)
            list.Items.AddRange(Active);
        call.Session.Push(list.ToGm());
    }

    private static GenericMessage Change(PbxRequest call)
    {
        var r = call.Request.ChangeConference;
        lock (Gate)
        {
            var conf = Active.Find(c => c.PinCode == r.Pin);
            if (conf == null) return Handlers.Ack(false, $"No conference with pin {r.Pin}");
            var participant = conf.Participants.Items.Find(p => p.Id.ToString() == r.Member);
            switch (r.Method)
            {
                case "add":
                    conf.Participants.Items.Add(Participant(r.Member, r.Member));
                    break;
                case "drop" when participant != null:
                    conf.Participants.Items.Remove(participant);
                    break;
                case "mute" when participant != null:
                    participant.Status = r.Mute == "1" ? ConferenceParticipantStatus.Muted : ConferenceParticipantStatus.Connected;
                    break;
                case "delete":
                    Active.Remove(conf);
                    break;
                default:
                    return Handlers.Ack(false, $"Cannot {r.Method} {r.Member}");
            }
        }
        Push(call);
        return Handlers.Ack(true);
    }
}
