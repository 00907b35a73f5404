// PBX stand-in, the SIP side of the PBX for the app's own calls: the engine stand-in (stubs/vce) stands for the
// softphone and, in place of SIP, tells the PBX over a local TCP socket on its SipPort (the port the provisioning
// file names), one text line per event, when its line registers and how each of its calls starts, changes state
// and ends:
//   REGISTER <extension>
//   CALL <call id> <from-tag> <dialing|ringing|connected|ended> <in|out> <number> <name>
// The calls of the user's extension are kept as the user's connections (DeskPhone.Calls, so the private conference
// joins them too) with the SIP dialog the app finds them by (call id, "0", from-tag), pushed as MyInfo to every
// session. Recording acts on them; where the PBX ends or moves one (drop, divert, transfer, the join into the private
// conference) it answers on the call's socket
//   BYE <call id>
// and the engine ends the call as on a remote hang-up. A socket that closes takes its calls with it.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace Pbx;

public static class Softphone
{
    /// <summary>Drop, divert, transfer: what the user may do on a softphone call.</summary>
    private const int Capabilities = 0b111;

    private sealed record Leg(StreamWriter Line, string CallId);

    private static readonly object Gate = new();
    private static readonly ConcurrentDictionary<int, Leg> Legs = new();
    private static int _nextId = 500;
    private static PbxState _pbx;

    public static void Start(PbxState pbx)
    {
        _pbx = pbx;
        var listener = new TcpListener(IPAddress.Loopback, pbx.Options.SipPort);
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (true)
                _ = Serve(await listener.AcceptTcpClientAsync());
        });

        var myInfo = Handlers.ById[102];
        Handlers.ById[102] = call =>
        {
            var ack = myInfo(call);
            lock (Gate)
                Push();
            return ack;
        };
        Take(115, r => r.DropCall.LocalConnectionId, (_, lc, _) => Leave(lc));
        Take(116, r => r.DivertCall.LocalConnectionId, (_, lc, _) => Leave(lc));
        Take(118, r => r.TransferCall.LocalConnectionId, (_, lc, _) => Leave(lc));
        Take(136, r => r.JoinCallParticipantsToConference.LocalConnectionId, (call, lc, join) =>
        {
            var reply = join(call);
            return reply.Acknowledge?.Success == true ? Leave(lc) : reply;
        });
        Take(167, r => r.RecordingControl.LocalConnectionId, (call, lc, _) =>
        {
            lc.Recording = call.Request.RecordingControl.RecAction is RecordingAction.Start or RecordingAction.Resume or RecordingAction.Pause;
            lc.RecordingPaused = call.Request.RecordingControl.RecAction == RecordingAction.Pause;
            Push();
            return Handlers.Ack(true);
        });
    }

    /// <summary>The request acts here on a softphone call; on any other connection, the handler before.</summary>
    private static void Take(int messageId, Func<GenericMessage, int> lcId,
        Func<PbxRequest, LocalConnection, Func<PbxRequest, GenericMessage>, GenericMessage> act)
    {
        var before = Handlers.ById.GetValueOrDefault(messageId) ?? (_ => Handlers.Ack(false, "No such connection"));
        Handlers.ById[messageId] = call =>
        {
            lock (Gate)
                return Legs.ContainsKey(lcId(call.Request)) && DeskPhone.Calls.TryGetValue(lcId(call.Request), out var lc)
                    ? act(call, lc, before)
                    : before(call);
        };
    }

    /// <summary>The call leaves the user: the engine hears BYE.</summary>
    private static GenericMessage Leave(LocalConnection lc)
    {
        if (Legs.TryRemove(lc.Id, out var leg))
            leg.Line.WriteLine($"BYE {leg.CallId}");
        DeskPhone.Calls.TryRemove(lc.Id, out _);
        Push();
        return Handlers.Ack(true);
    }

    private static async Task Serve(TcpClient client)
    {
        using var socket = client;
        var stream = client.GetStream();
        var reader = new StreamReader(stream);
        var line = new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" };
        string extension = null;
        try
        {
            while (await reader.ReadLineAsync() is { } message)
            {
                var part = message.Split(' ', 7);
                lock (Gate)
                {
                    if (part is ["REGISTER", _])
                        extension = part[1];
                    else if (part.Length == 7 && part[0] == "CALL" && extension == _pbx.Options.Extension)
                        OnCall(line, part[1], part[2], part[3], part[4] == "in", part[5], part[6]);
                }
            }
        }
        catch (IOException)
        {
        }
        lock (Gate)
        {
            foreach (var (id, _) in Legs.Where(l => l.Value.Line == line))
            {
                Legs.TryRemove(id, out _);
                DeskPhone.Calls.TryRemove(id, out _);
            }
            Push();
        }
    }

    private static void OnCall(StreamWriter line, string callId, string fromTag, string state, bool incoming, string number, string name)
    {
        var id = Legs.FirstOrDefault(l => l.Value.CallId == callId).Key;
        if (state == "ended")
        {
            if (Legs.TryRemove(id, out _) && DeskPhone.Calls.TryRemove(id, out _))
                Push();
            return;
        }
        if (id == 0)
        {
            id = Interlocked.Increment(ref _nextId);
            Legs[id] = new Leg(line, callId);
            DeskPhone.Calls[id] = new LocalConnection
            {
                Action = ActionType.FullUpdate, Id = id, CallId = id, LegId = 1, IsIncoming = incoming,
                // the other party: a colleague's extension, else an outside number on the PBX's line
                OtherPartyType = Presence.Colleagues.Any(c => c.Number == number) ? DnType.Extension : DnType.ExternalLine, OtherPartyDn = number, OtherPartyCallerId = number, OtherPartyDisplayName = name,
                OwnerType = DnType.Extension, OwnerDn = _pbx.Options.Extension, OwnerCallerId = _pbx.Options.Extension,
                SIPDialogID = callId + "0" + fromTag, CallCapabilitiesMask = Capabilities
            };
        }
        DeskPhone.Calls[id].State = state switch
        {
            "connected" => LocalConnectionState.Connected,
            "ringing" when incoming => LocalConnectionState.Ringing,
            _ => LocalConnectionState.Dialing
        };
        Push();
    }

    /// <summary>The user's calls, as a MyInfo update to every session; called under Gate, so pushes keep their order.</summary>
    private static void Push()
    {
        var update = new MyExtensionInfo
        {
            Action = ActionType.Updated, Id = _pbx.MyInfo(string.Empty).Id,
            Connections = new LocalConnections { Action = ActionType.FullUpdate }
        };
        foreach (var lc in DeskPhone.Calls.Values.OrderBy(lc => lc.Id))
            update.Connections.Items.Add(ProtoBuf.Serializer.DeepClone(lc));
        _pbx.PushAll(update.ToGm());
    }
}
