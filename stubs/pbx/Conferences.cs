// PBX stand-in: the active conferences. One conference (pin 4321) runs with the test user in it; it
// is sent with the user's MyInfo (request 102). Conference changes (121: add a number, drop or mute a
// participant, delete the conference) change it, and the whole list goes to the session's channel.
using System.Runtime.CompilerServices;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace Pbx;

public static class Conferences
{
    private static readonly object Gate = new();
    private static readonly List<ConferenceState> Active = [];
    private static int _nextParticipantId = 1;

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
            Push(call);
            return reply;
        };
        Handlers.ById[121] = Change;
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
