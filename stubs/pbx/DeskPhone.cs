// PBX stand-in, the user's other phones: started with --Pbx:DeskPhone=on, the user's extension has a
// desk phone registered beside the app, and an outside call rings on it. MyInfo carries the phones
// (ActiveDevices) and the user's calls on them (Connections), and every change to those calls is pushed
// as a MyInfo update. RequestMakeCall places a call from the phone it names; answer, pickup, drop,
// divert, transfer, barge-in and recording act on the user's calls (a diverted or transferred call
// leaves the user).
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace Pbx;

public static class DeskPhone
{
    /// <summary>The desk phone's user agent: the PBX's system parameters list it as a phone it controls.</summary>
    public const string UserAgent = "Yealink SIP-T46U 66.86.0.15";

    /// <summary>Drop, divert, transfer, pickup, barge-in: what the user may do on a call of its own.</summary>
    private const int AllCapabilities = 0b11111;

    internal static readonly ConcurrentDictionary<int, LocalConnection> Calls = new();
    private static int _nextId = 40;

    public static string Contact(PbxState pbx) => $"sip:{pbx.Options.Extension}@127.0.0.1:5070";

    [ModuleInitializer]
    internal static void Register()
    {
        if (!Environment.GetCommandLineArgs().Contains("--Pbx:DeskPhone=on"))
            return;
        Calls[31] = new LocalConnection
        {
            Action = ActionType.FullUpdate, Id = 31, CallId = 11, LegId = 1, State = LocalConnectionState.Ringing,
            OtherPartyType = DnType.None, OtherPartyDn = "0123456789", OtherPartyCallerId = "0123456789",
            OtherPartyDisplayName = "Outside Caller", IsIncoming = true, CallCapabilitiesMask = AllCapabilities
        };
        var myInfo = Handlers.ById[102];
        Handlers.ById[102] = call =>
        {
            var ack = myInfo(call);
            Push(call);
            return ack;
        };
        var systemParameters = Handlers.ById[122];
        Handlers.ById[122] = call =>
        {
            var reply = systemParameters(call);
            reply.SystemParameters.CstaUserAgents = "Yealink, Fanvil";
            return reply;
        };
        Handlers.ById[119] = MakeCall;
        Handlers.ById[152] = call => Change(call, call.Request.ConvertToAutoAnswer.LocalConnectionId, lc => lc.State = LocalConnectionState.Connected);
        Handlers.ById[117] = call => Change(call, call.Request.PickupCall.LocalConnectionId, lc => lc.State = LocalConnectionState.Connected);
        Handlers.ById[115] = call => Leave(call, call.Request.DropCall.LocalConnectionId);
        Handlers.ById[116] = call => Leave(call, call.Request.DivertCall.LocalConnectionId);
        Handlers.ById[118] = call => Leave(call, call.Request.TransferCall.LocalConnectionId);
        Handlers.ById[123] = call => Change(call, call.Request.BargeInCall.LocalConnectionId, _ => { });
        Handlers.ById[167] = call => Change(call, call.Request.RecordingControl.LocalConnectionId, lc =>
        {
            lc.Recording = call.Request.RecordingControl.RecAction is RecordingAction.Start or RecordingAction.Resume or RecordingAction.Pause;
            lc.RecordingPaused = call.Request.RecordingControl.RecAction == RecordingAction.Pause;
        });
    }

    /// <summary>The desk phone calls the destination; the reply names the new call.</summary>
    private static GenericMessage MakeCall(PbxRequest call)
    {
        var request = call.Request.MakeCall;
        if (request.DeviceID != Contact(call.Pbx))
            return new ResponseCallControl { Success = false, Message = "No such phone" }.ToGm();
        var id = Interlocked.Increment(ref _nextId);
        Calls[id] = new LocalConnection
        {
            Action = ActionType.FullUpdate, Id = id, CallId = id, LegId = 1, State = LocalConnectionState.Dialing,
            OtherPartyType = DnType.None, OtherPartyDn = request.Destination, OtherPartyCallerId = request.Destination,
            IsIncoming = false, CallCapabilitiesMask = AllCapabilities
        };
        Push(call);
        return new ResponseCallControl { Success = true, LocalConnectionId = id }.ToGm();
    }

    private static GenericMessage Change(PbxRequest call, int id, Action<LocalConnection> change)
    {
        if (!Calls.TryGetValue(id, out var lc))
            return Handlers.Ack(false, "No such connection");
        change(lc);
        Push(call);
        return Handlers.Ack(true);
    }

    private static GenericMessage Leave(PbxRequest call, int id)
    {
        if (!Calls.TryRemove(id, out _))
            return Handlers.Ack(false, "No such connection");
        Push(call);
        return Handlers.Ack(true);
    }

    /// <summary>The user's phones and calls, as a MyInfo update.</summary>
    private static void Push(PbxRequest call)
    {
        var pbx = call.Pbx;
        var update = new MyExtensionInfo
        {
            Action = ActionType.Updated,
            Id = pbx.MyInfo(call.Origin).Id,
            ActiveDevices = new Registrations { Action = ActionType.FullUpdate },
            Connections = new LocalConnections { Action = ActionType.FullUpdate }
        };
        update.ActiveDevices.Items.Add(new Registration
        {
            Action = ActionType.FullUpdate, Id = 1, Contact = Contact(pbx), SourceAddress = "127.0.0.1:5070", UserAgent = UserAgent
        });
        foreach (var lc in Calls.Values.OrderBy(lc => lc.Id))
        {
            lc.OwnerType = DnType.Extension;
            lc.OwnerDn = lc.OwnerCallerId = pbx.Options.Extension;
            lc.DeviceContact = Contact(pbx);
            update.Connections.Items.Add(lc);
        }
        call.Session.Push(update.ToGm());
    }
}
