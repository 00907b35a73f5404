// PBX stand-in, presence: the PBX's team (the signed-in user and the colleagues of its group) and
// their statuses. After MyInfo the channel carries the team as a full Groups update, as the PBX
// pushes it at the start of a session, with the colleagues' calls, the shared parkings and the
// call queue; favourites (RequestUpdateFavorites) stand in the user's favourites group, which
// comes anew with the team; the user's rights on a colleague's call
// (RequestConnectionAccessRights) follow the call's state, and so does whether a pick-up
// (RequestPickupCall) or barge-in (RequestBargeInCall) is accepted; a colleague's call transferred
// to the shared parking (RequestTransferCall) waits there until it is transferred to the user, one
// transferred or diverted (RequestDivertCall) to a colleague rings there; calls are dropped
// (RequestDropCall) and recorded (RequestRecordingControl), and a quality report is acknowledged; quality monitoring (RequestMonitor) for
// some days shows in MyInfo's MonitorExpiration; MyInfo carries the user's BLF keys (SharedBlfs).
using System.Runtime.CompilerServices;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace Pbx;

public static class Presence
{
    public const int GroupId = 1;
    public const string GroupName = "Team";

    /// <summary>The colleagues: number, first and last name, registered, busy, status profile.</summary>
    internal static readonly (string Number, string First, string Last, bool Registered, bool Busy, string Profile)[] Colleagues =
    [
        ("1001", "Anna", "Berg", true, false, "Available"),
        ("1002", "Ben", "Cole", true, true, "Available"),
        ("1003", "Cora", "Dahl", true, false, "Out of office"),
        ("1004", "Dan", "Eck", false, false, "Available"),
        ("1005", "Eva", "Falk", true, false, "Available"),
    ];

    /// <summary>
    /// The user's BLF keys as the PBX's phone template holds them (PbxState.MyInfo sends them): three
    /// colleagues, the shared parking, a status key (Do not disturb) and the queue login key.
    /// </summary>
    public static string SharedBlfs { get; private set; }

    private const string Blfs = "<PhoneDevice><BLFS>"
        + "<BLF BLFNo=\"1\" BLFType=\"BLF\">1001</BLF><BLF BLFNo=\"2\" BLFType=\"BLF\">1002</BLF><BLF BLFNo=\"3\" BLFType=\"BLF\">1005</BLF>"
        + "<BLF BLFNo=\"4\" BLFType=\"SharedParking\">SP1</BLF><BLF BLFNo=\"5\" BLFType=\"ProfileStatus\">2</BLF>"
        + "<BLF ID=\"LOGGEDOUTQUEUE\" BLFNo=\"6\" BLFType=\"QueueLogin\"></BLF></BLFS></PhoneDevice>";

    /// <summary>Started with --Pbx:Team=on the stand-in plays a PBX with a team; else the user is alone.</summary>
    [ModuleInitializer]
    internal static void Register()
    {
        if (!Environment.GetCommandLineArgs().Contains("--Pbx:Team=on"))
            return;
        SharedBlfs = Blfs;
        var myInfo = Handlers.ById[102];
        Handlers.ById[102] = call =>
        {
            var ack = myInfo(call);
            call.Session.Push(Team(call.Pbx).ToGm());
            call.Session.Push(SharedParkings().ToGm());
            call.Session.Push(Queues().ToGm());
            return ack;
        };
        Handlers.ById[169] = UpdateFavorites; // RequestUpdateFavorites
        Handlers.ById[124] = AccessRights;   // RequestConnectionAccessRights
        Handlers.ById[556] = Monitor;        // RequestMonitor
        Handlers.ById[118] = Transfer;       // RequestTransferCall
        Handlers.ById[117] = call => OnCall(call.Request.PickupCall.LocalConnectionId, LocalConnectionState.Ringing);  // RequestPickupCall
        Handlers.ById[123] = call => OnCall(call.Request.BargeInCall.LocalConnectionId, LocalConnectionState.Connected); // RequestBargeInCall
        Handlers.ById[115] = call => Change(call, call.Request.DropCall.LocalConnectionId, null, lc => Calls.Remove(lc)); // RequestDropCall
        Handlers.ById[116] = call => Change(call, call.Request.DivertCall.LocalConnectionId, LocalConnectionState.Ringing,
            lc => RingAt(lc, call.Request.DivertCall.Destination)); // RequestDivertCall
        Handlers.ById[167] = call => Change(call, call.Request.RecordingControl.LocalConnectionId, LocalConnectionState.Connected,
            lc => lc.Recording = call.Request.RecordingControl.RecAction is RecordingAction.Start or RecordingAction.Resume); // RequestRecordingControl
        Handlers.ById[555] = Handlers.Store; // RequestCallReport: the quality report is the PBX's to mail
    }

    /// <summary>The colleagues' calls: 1002 talks to an outside caller; the caller is connected to 1002's leg. 1005's phone rings.</summary>
    private static readonly List<LocalConnection> Calls =
    [
        new()
        {
            Action = ActionType.FullUpdate, Id = 21, CallId = 7, LegId = 1, State = LocalConnectionState.Connected,
            OwnerType = DnType.Extension, OwnerDn = "1002", OwnerCallerId = "1002", OwnerDisplayName = "Ben Cole",
            OtherPartyType = DnType.None, OtherPartyDn = "0123456789", OtherPartyCallerId = "0123456789", OtherPartyDisplayName = "Outside Caller",
            IsIncoming = true
        },
        new()
        {
            Action = ActionType.FullUpdate, Id = 22, CallId = 8, LegId = 1, State = LocalConnectionState.Ringing,
            OwnerType = DnType.Extension, OwnerDn = "1005", OwnerCallerId = "1005", OwnerDisplayName = "Eva Falk",
            OtherPartyType = DnType.None, OtherPartyDn = "0555000111", OtherPartyCallerId = "0555000111", OtherPartyDisplayName = "Ringing Caller",
            IsIncoming = true
        },
    ];

    /// <summary>
    /// A ringing call may be picked up, diverted or dropped; a connected one dropped, transferred, barged in on
    /// and reported on (the LocConnection.Capabilities bits).
    /// </summary>
    private static GenericMessage AccessRights(PbxRequest call)
    {
        var lc = Calls.FirstOrDefault(c => c.Id == call.Request.GetAccessRights.LocalConnectionId);
        if (lc == null)
            return Handlers.Ack(false, "No such connection");
        var mask = lc.State == LocalConnectionState.Ringing ? 1 << 3 | 1 << 1 | 1 << 0 : 1 << 0 | 1 << 2 | 1 << 4 | 1 << 5;
        return new ResponseConnectionAccessRights { ConnectionCapabilities = mask }.ToGm();
    }

    /// <summary>A ringing call can be picked up, a connected one barged in on (listened to, whispered to).</summary>
    private static GenericMessage OnCall(int localConnectionId, LocalConnectionState state)
    {
        var lc = Calls.FirstOrDefault(c => c.Id == localConnectionId);
        return lc == null ? Handlers.Ack(false, "No such connection")
            : lc.State != state ? Handlers.Ack(false, $"The call is {lc.State}")
            : Handlers.Ack(true);
    }

    /// <summary>A colleague's call in the state given (any when null) changes; the team comes anew.</summary>
    private static GenericMessage Change(PbxRequest call, int localConnectionId, LocalConnectionState? state, Action<LocalConnection> change)
    {
        lock (Calls)
        {
            var lc = Calls.FirstOrDefault(c => c.Id == localConnectionId);
            if (lc == null || (state != null && lc.State != state))
                return Handlers.Ack(false, lc == null ? "No such connection" : $"The call is {lc.State}");
            change(lc);
        }
        call.Session.Push(Team(call.Pbx).ToGm());
        return Handlers.Ack(true);
    }

    /// <summary>A diverted or transferred call rings at the colleague of that number.</summary>
    private static void RingAt(LocalConnection lc, string number)
    {
        var (_, first, last, _, _, _) = Colleagues.Single(c => c.Number == number);
        (lc.OwnerDn, lc.OwnerCallerId, lc.OwnerDisplayName, lc.State) = (number, number, $"{first} {last}", LocalConnectionState.Ringing);
    }

    /// <summary>Monitors the user's calls for whole days: MyInfo comes anew with the end (none for 0 days).</summary>
    private static GenericMessage Monitor(PbxRequest call)
    {
        var info = call.Pbx.MyInfo(call.Origin);
        if (call.Request.Monitor.Days > 0)
        {
            var end = System.DateTime.UtcNow.AddDays(call.Request.Monitor.Days);
            info.MonitorExpiration = new MyPhone.Notifications.DateTime { Year = end.Year, Month = end.Month, Day = end.Day, Hour = end.Hour, Minute = end.Minute, Second = end.Second };
        }
        call.Session.Push(info.ToGm());
        return Handlers.Ack(true);
    }

    public const int QueueId = 5;

    /// <summary>The PBX's call queue with its statistics: 1001 is its logged-in agent, an outside caller waits in it.</summary>
    public static Queues Queues()
    {
        var queue = new QueueStat
        {
            Action = ActionType.FullUpdate, Id = QueueId, Number = "800", Name = "Support",
            Agents = new QueueAgents { Action = ActionType.FullUpdate },
            // Today's counters, times in seconds: 4 calls in, 3 served, 1 abandoned, 1 waiting now.
            Stat = new QueueStatistics
            {
                CurCallsWaiting = "1", CurCallsPolling = "0", TotalCallsIn = "4", TotalCallsServiced = "3", TotalCallsAbandoned = "1",
                TotalWaitingTime = "120", TotalServicingTime = "600", LongestWaitingTime = "50"
            },
            WaitingCalls = new LocalConnections { Action = ActionType.FullUpdate }
        };
        queue.Agents.Items.Add(new QueueAgent
        {
            Action = ActionType.FullUpdate, Id = 2, Number = "1001", FirstName = "Anna", LastName = "Berg", QueueStatus = true, Available = true
        });
        queue.WaitingCalls.Items.Add(new LocalConnection
        {
            Action = ActionType.FullUpdate, Id = 31, CallId = 9, LegId = 1, State = LocalConnectionState.Connected,
            OwnerType = DnType.Queue, OwnerDn = "800", OwnerCallerId = "800", OwnerDisplayName = "Support",
            OtherPartyType = DnType.None, OtherPartyDn = "0987654321", OtherPartyCallerId = "0987654321", OtherPartyDisplayName = "Waiting Caller",
            IsIncoming = true
        });
        var queues = new Queues { Action = ActionType.FullUpdate };
        queues.Items.Add(queue);
        return queues;
    }

    /// <summary>The PBX's shared parking with the call parked there, if any; pushed with the team.</summary>
    public static Parkings SharedParkings()
    {
        var parkings = new Parkings { Action = ActionType.FullUpdate };
        var lobby = new ParkingInfo { Action = ActionType.FullUpdate, Id = 1, Name = "Lobby", Number = "SP1", WaitingCalls = new LocalConnections { Action = ActionType.FullUpdate } };
        lock (Calls)
            if (_parked != null)
                lobby.WaitingCalls.Items.Add(_parked);
        parkings.Items.Add(lobby);
        return parkings;
    }

    private static LocalConnection _parked;

    /// <summary>
    /// A colleague's call transferred to the parking's number waits there (its other party on the parking's
    /// leg); the parked call transferred to the user leaves the parking. Each change comes as the parkings anew.
    /// </summary>
    private static GenericMessage Transfer(PbxRequest call)
    {
        var request = call.Request.TransferCall;
        lock (Calls)
        {
            if (request.Destination == "SP1" && Calls.FirstOrDefault(c => c.Id == request.LocalConnectionId) is { } lc)
                _parked = new LocalConnection
                {
                    Action = ActionType.FullUpdate, Id = 41, CallId = lc.CallId, LegId = 2, State = LocalConnectionState.Connected,
                    OwnerType = DnType.Parking, OwnerDn = "SP1", OwnerCallerId = "SP1", OwnerDisplayName = "Lobby",
                    OtherPartyType = lc.OtherPartyType, OtherPartyDn = lc.OtherPartyDn, OtherPartyCallerId = lc.OtherPartyCallerId,
                    OtherPartyDisplayName = lc.OtherPartyDisplayName, IsIncoming = true
                };
            else if (_parked?.Id == request.LocalConnectionId && request.Destination == call.Pbx.Options.Extension)
                _parked = null;
            else if (Colleagues.Any(c => c.Number == request.Destination) && Calls.FirstOrDefault(c => c.Id == request.LocalConnectionId) is { } moved)
                RingAt(moved, request.Destination);
            else
                return Handlers.Ack(false, "Not a call to park or unpark");
        }
        call.Session.Push(SharedParkings().ToGm());
        call.Session.Push(Team(call.Pbx).ToGm());
        return Handlers.Ack(true);
    }

    private static readonly HashSet<string> Favorites = [];

    /// <summary>Numbers inserted into or deleted from the user's favourites; the team comes anew.</summary>
    private static GenericMessage UpdateFavorites(PbxRequest call)
    {
        var request = call.Request.UpdateFavorites;
        lock (Favorites)
            foreach (var number in request.ExtensionNumbers)
                _ = request.Action == ActionType.Deleted ? Favorites.Remove(number) : Favorites.Add(number);
        call.Session.Push(Team(call.Pbx).ToGm());
        return Handlers.Ack(true);
    }

    /// <summary>The local PBX's groups: one group with the user and the colleagues, and the user's favourites.</summary>
    public static Groups Team(PbxState pbx)
    {
        var members = new GroupMembers { Action = ActionType.FullUpdate };
        var o = pbx.Options;
        members.Items.Add(Member(1, o.Extension, o.FirstName, o.LastName, true, false, "Available"));
        var id = 2;
        foreach (var c in Colleagues)
            members.Items.Add(Member(id++, c.Number, c.First, c.Last, c.Registered, c.Busy, c.Profile));
        var groups = new Groups { Action = ActionType.FullUpdate, BridgeNumber = string.Empty, FromLocalPbx = true };
        // No office hours override: its expiry is now, as the PBX always sends one.
        var now = System.DateTime.UtcNow;
        var expiry = new MyPhone.Notifications.DateTime { Year = now.Year, Month = now.Month, Day = now.Day, Hour = now.Hour, Minute = now.Minute, Second = now.Second };
        groups.Items.Add(new Group { Action = ActionType.FullUpdate, Id = GroupId, Name = GroupName, Members = members, OverrideExpiresAt = expiry });
        var favorites = new GroupMembers { Action = ActionType.FullUpdate };
        lock (Favorites)
            favorites.Items.AddRange(members.Items.Where(m => Favorites.Contains(m.ExtensionNumber)));
        groups.Items.Add(new Group { Action = ActionType.FullUpdate, Id = GroupId + 1, Name = "___FAVORITES___" + o.Extension, Members = favorites, OverrideExpiresAt = expiry });
        return groups;
    }

    private static GroupMember Member(int id, string number, string first, string last, bool registered, bool busy, string profile)
    {
        var member = NewMember(id, number, first, last, registered, busy, profile);
        member.Connections = new LocalConnections { Action = ActionType.FullUpdate };
        lock (Calls)
        {
            member.Connections.Items.AddRange(Calls.Where(lc => lc.OwnerDn == number));
            member.IsRinging = Calls.Any(lc => lc.OwnerDn == number && lc.State == LocalConnectionState.Ringing);
        }
        return member;
    }

    private static GroupMember NewMember(int id, string number, string first, string last, bool registered, bool busy, string profile) => new()
    {
        Action = ActionType.FullUpdate, Id = id, ExtensionNumber = number, FirstName = first, LastName = last,
        EmailAddress = $"{number}@pbx.test", IsRegistered = registered, IsBusy = busy,
        CurrentProfile = profile, CurrentProfileInternalName = profile, VmailEnabled = true
    };
}
