// PBX stand-in, presence: the PBX's team (the signed-in user and the colleagues of its group) and
// their statuses. After MyInfo the channel carries the team as a full Groups update, as the PBX
// pushes it at the start of a session; favourites (RequestUpdateFavorites) are stored.
using System.Runtime.CompilerServices;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace Pbx;

public static class Presence
{
    public const int GroupId = 1;
    public const string GroupName = "Team";

    /// <summary>The colleagues: number, first and last name, registered, busy, status profile.</summary>
    private static readonly (string Number, string First, string Last, bool Registered, bool Busy, string Profile)[] Colleagues =
    [
        ("1001", "Anna", "Berg", true, false, "Available"),
        ("1002", "Ben", "Cole", true, true, "Available"),
        ("1003", "Cora", "Dahl", true, false, "Out of office"),
        ("1004", "Dan", "Eck", false, false, "Available"),
    ];

    [ModuleInitializer]
    internal static void Register()
    {
        var myInfo = Handlers.ById[102];
        Handlers.ById[102] = call =>
        {
            var ack = myInfo(call);
            call.Session.Push(Team(call.Pbx).ToGm());
            return ack;
        };
        Handlers.ById[169] = Handlers.Store; // RequestUpdateFavorites
    }

    /// <summary>The local PBX's groups: one group with the user and the colleagues.</summary>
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
        return groups;
    }

    private static GroupMember Member(int id, string number, string first, string last, bool registered, bool busy, string profile) => new()
    {
        Action = ActionType.FullUpdate, Id = id, ExtensionNumber = number, FirstName = first, LastName = last,
        EmailAddress = $"{number}@pbx.test", IsRegistered = registered, IsBusy = busy,
        CurrentProfile = profile, CurrentProfileInternalName = profile, VmailEnabled = true
    };
}
