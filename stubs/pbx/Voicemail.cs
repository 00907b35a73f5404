// PBX stand-in: the test user's voicemail box. It holds three new voicemails and sends them with the
// user's MyInfo (request 102); playing one (127, the PBX plays it to the phone) or setting it heard
// (114) changes its IsNew, deleting it (126) removes it; each change goes to the session's channel
// as a voicemail-box update of MyInfo. A voicemail's file (105, by item id or file name) is a WAV of
// its length in silence.
using System.Runtime.CompilerServices;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace Pbx;

public static class Voicemail
{
    private static readonly object Gate = new();
    private static readonly Dictionary<int, VoiceMail> Box = [];

    [ModuleInitializer]
    internal static void Register()
    {
        for (var i = 1; i <= 3; i++)
            Box[i] = new VoiceMail
            {
                Id = i, Folder = UsersFolder.VoiceMailFolder, Filename = $"vm{i}.wav", CallerId = (4000 + i).ToString(),
                CallerName = $"Voice {i}", Duration = 10 * i, IsNew = true,
                ReceivedAt = new MyPhone.Notifications.DateTime { Year = 2026, Month = 12, Day = i, Hour = 9 }
            };

        var myInfo = Handlers.ById[102];
        Handlers.ById[102] = call =>
        {
            var reply = myInfo(call);
            lock (Gate)
                Push(call, ActionType.FullUpdate, [.. Box.Values.Select(v => Copy(v, ActionType.Inserted))]);
            return reply;
        };
        Handlers.ById[127] = call => SetHeard(call, call.Request.PlayVM.Id, true);
        Handlers.ById[114] = call => SetHeard(call, call.Request.SetVMRead.Id, call.Request.SetVMRead.IsHeard);
        Handlers.ById[126] = Delete;
        Handlers.ById.TryGetValue(105, out var otherFiles);
        Handlers.ById[105] = call => call.Request.GetFile.Folder == UsersFolder.VoiceMailFolder || otherFiles == null ? File(call) : otherFiles(call);
    }

    private static GenericMessage File(PbxRequest call)
    {
        var r = call.Request.GetFile;
        VoiceMail v;
        lock (Gate)
            v = Box.Values.FirstOrDefault(x => r.ShouldSerializeItemId() ? x.Id == r.ItemId : x.Filename == r.FileName);
        return v == null ? Handlers.Ack(false, "No such voicemail file") : new ResponseFile { Content = Wav(v.Duration) }.ToGm();
    }

    /// <summary>A WAV of the given seconds in silence (a voicemail's or a recording's file).</summary>
    public static byte[] Wav(int seconds)
    {
        // 8 kHz, 8-bit mono PCM: a 44-byte RIFF header, then one byte of silence (128) per sample.
        var samples = seconds * 8000;
        using var wav = new MemoryStream();
        using (var w = new BinaryWriter(wav))
        {
            w.Write("RIFF"u8); w.Write(36 + samples); w.Write("WAVEfmt "u8); w.Write(16); w.Write((short)1); w.Write((short)1);
            w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8); w.Write("data"u8); w.Write(samples);
            w.Write(Enumerable.Repeat((byte)128, samples).ToArray());
        }
        return wav.ToArray();
    }

    private static VoiceMail Copy(VoiceMail v, ActionType action) => new()
    {
        Action = action, Id = v.Id, Folder = v.Folder, Filename = v.Filename, CallerId = v.CallerId,
        CallerName = v.CallerName, Duration = v.Duration, IsNew = v.IsNew, ReceivedAt = v.ReceivedAt
    };

    private static void Push(PbxRequest call, ActionType boxAction, VoiceMail[] items)
    {
        var box = new VoiceMails { Action = boxAction };
        box.Items.AddRange(items);
        call.Session.Push(new MyExtensionInfo { VoiceMailBox = box }.ToGm());
    }

    private static GenericMessage SetHeard(PbxRequest call, int id, bool heard)
    {
        lock (Gate)
        {
            if (!Box.TryGetValue(id, out var v)) return Handlers.Ack(false, $"No voicemail {id}");
            v.IsNew = !heard;
            Push(call, ActionType.NoUpdates, [new VoiceMail { Action = ActionType.Updated, Id = id, IsNew = v.IsNew }]);
        }
        return Handlers.Ack(true);
    }

    private static GenericMessage Delete(PbxRequest call)
    {
        var id = call.Request.DeleteVM.Id;
        lock (Gate)
        {
            if (!Box.Remove(id)) return Handlers.Ack(false, $"No voicemail {id}");
            Push(call, ActionType.NoUpdates, [new VoiceMail { Action = ActionType.Deleted, Id = id }]);
        }
        return Handlers.Ack(true);
    }
}
