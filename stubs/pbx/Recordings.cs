// PBX stand-in: the call recordings of the test user's calls. Two recordings (one with a transcription)
// are paged newest first (184); the transcription is read (564), a recording played to the phone (130)
// or deleted (185). A signed-in session downloads a recording's file (GET /MyPhone/downloadRecording/{id}
// ?sessionId=): a WAV of its length in silence, as a voicemail's file (Voicemail.cs).
using System.Runtime.CompilerServices;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace Pbx;

public static class Recordings
{
    private static readonly object Gate = new();
    private static readonly List<RecordingData> Records = [];
    private static readonly Dictionary<int, string> Transcriptions = new() { [2] = "Please call me back about the offer." };

    [ModuleInitializer]
    internal static void Register()
    {
        var start = new DateTimeOffset(2026, 12, 1, 10, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds();
        for (var i = 1; i <= 2; i++)
        {
            var record = new RecordingData
            {
                Id = i, StartTime = new Timestamp { Seconds = start + i * 600 }, EndTime = new Timestamp { Seconds = start + i * 600 + 90 },
                CanDelete = true, HasTranscription = Transcriptions.ContainsKey(i)
            };
            record.Participants.Add(new RecordingParticipant { DNType = DnType.ExternalLine, Dn = $"20{i}", CallerId = $"0555000{i}", DNName = $"Customer {i}" });
            Records.Add(record);
        }
        Handlers.ById[184] = Page;
        Handlers.ById[564] = call =>
        {
            lock (Gate)
                return Transcriptions.TryGetValue(call.Request.GetTranscription.Id, out var text)
                    ? new ResponseGetTranscription { Id = call.Request.GetTranscription.Id, Transcription = text }.ToGm()
                    : Handlers.Ack(false, "No transcription");
        };
        Handlers.ById[130] = call => { lock (Gate) return Handlers.Ack(Records.Exists(r => r.Id == call.Request.PlayRec.Id)); };
        Handlers.ById[185] = call => { lock (Gate) return Handlers.Ack(Records.RemoveAll(r => r.Id == call.Request.DeleteRecording.Id) > 0); };
    }

    public static void Map(WebApplication app, PbxState pbx) =>
        app.MapGet("/MyPhone/downloadRecording/{id:int}", (int id, string sessionId) =>
        {
            RecordingData r;
            lock (Gate)
                r = Records.FirstOrDefault(x => x.Id == id);
            return pbx.FindSession(sessionId) is not { Authenticated: true } || r == null ? Results.NotFound()
                : Results.Bytes(Voicemail.Wav((int)(r.EndTime.Seconds - r.StartTime.Seconds)), "audio/wav");
        });

    private static GenericMessage Page(PbxRequest call)
    {
        var r = call.Request.GetRecordings;
        var reply = new ResponseRecordings();
        lock (Gate)
            reply.Records.AddRange(Enumerable.Reverse(Records).Skip(r.Offset).Take(r.Limit));
        return reply.ToGm();
    }
}
