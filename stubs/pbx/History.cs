// PBX stand-in: the call history and the queues' abandoned calls it keeps and answers (requests 106,
// 145, 147, 148), the quality report of a call that was connected (558), and the user's count of
// missed calls not yet seen: sent in a MyInfo update after the MyInfo (102), set to 0 by 125. It starts with a small call log (one call a minute from 2001 on, every third one
// missed) and queue calls that nobody answered; pages, searches, deletes and deal states work on that log.
using System.Runtime.CompilerServices;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using MpDateTime = MyPhone.Notifications.DateTime;

namespace Pbx;

public static class History
{
    private static readonly object Gate = new();
    private static readonly List<CallHistoryRecord> Calls = [];
    private static readonly List<QueueCallRecord> QueueCalls = [];
    private static int _missedUnseen;

    [ModuleInitializer]
    internal static void Register()
    {
        var start = new System.DateTime(2026, 12, 1, 9, 0, 0, DateTimeKind.Utc);
        for (var i = 1; i <= 36; i++)
        {
            var at = start.AddMinutes(i);
            var party = new CallHistoryParty
            {
                Id = 100 + i, PartyDN = (2000 + i).ToString(), PartyDNName = $"Caller {i}", PartyCallerId = (2000 + i).ToString(),
                PartyDNType = DnType.ExternalLine, CallType = i % 3 == 0 ? CallHistoryType.Missed : CallHistoryType.Received,
                StartTime = Mp(at), ConnectedAt = Mp(at), EndedAt = Mp(at.AddSeconds(30))
            };
            var record = new CallHistoryRecord { Id = i, Connections = new CallHistoryConnections(), HasQualityRecords = party.CallType != CallHistoryType.Missed };
            record.Connections.Parties.Add(party);
            Calls.Add(record);
            if (party.CallType == CallHistoryType.Missed) _missedUnseen++;
        }
        for (var i = 1; i <= 2; i++)
            QueueCalls.Add(new QueueCallRecord
            {
                Id = 500 + i, QueueNumber = "800", FromUserPart = (3000 + i).ToString(), FromDisplayName = $"Waiting {i}",
                TimeStart = Mp(start.AddMinutes(30 + i)), DealStatus = QueueCallDealStatus.NotDealt
            });

        var myInfo = Handlers.ById[102];
        Handlers.ById[102] = call =>
        {
            var reply = myInfo(call);
            PushMissed(call);
            return reply;
        };
        Handlers.ById[125] = call =>
        {
            lock (Gate) _missedUnseen = 0;
            PushMissed(call);
            return Handlers.Ack(true);
        };
        Handlers.ById[106] = CallHistory;
        Handlers.ById[145] = Abandoned;
        Handlers.ById[147] = SetQueueCallData;
        Handlers.ById[148] = Delete;
        Handlers.ById[558] = QualityReport;
    }

    private static void PushMissed(PbxRequest call)
    {
        var update = new MyExtensionInfo { Action = ActionType.Updated, Id = call.Pbx.MyInfo(call.Origin).Id };
        lock (Gate) update.MissedCallsCount = _missedUnseen;
        call.Session.Push(update.ToGm());
    }

    private static MpDateTime Mp(System.DateTime t) => new()
        { Year = t.Year, Month = t.Month, Day = t.Day, Hour = t.Hour, Minute = t.Minute, Second = t.Second };

    /// <summary>Newest first, narrowed by type and search text, then the asked page.</summary>
    private static GenericMessage CallHistory(PbxRequest call)
    {
        var r = call.Request.GetCallHistory;
        var reply = new ResponseCallHistory();
        lock (Gate)
            reply.Records.AddRange(Enumerable.Reverse(Calls)
                .Where(c => c.Connections.Parties.Any(p =>
                    (r.CallType == CallHistoryType.AllCalls || p.CallType == r.CallType)
                    && (string.IsNullOrEmpty(r.Search) || p.PartyDN.Contains(r.Search) || p.PartyDNName.Contains(r.Search))))
                .Skip(r.RecordOffset).Take(r.RecordLimit));
        return reply.ToGm();
    }

    /// <summary>Visible queue calls, newest first.</summary>
    private static GenericMessage Abandoned(PbxRequest call)
    {
        var r = call.Request.GetQueueCalls;
        var reply = new ResponseQueueCalls();
        lock (Gate)
            reply.Records.AddRange(Enumerable.Reverse(QueueCalls)
                .Where(q => string.IsNullOrEmpty(r.Search) || q.FromUserPart.Contains(r.Search))
                .Skip(r.RecordOffset).Take(r.RecordLimit));
        return reply.ToGm();
    }

    /// <summary>Sets a queue call's deal state, or hides it (IsVisible false) for good.</summary>
    private static GenericMessage SetQueueCallData(PbxRequest call)
    {
        var r = call.Request.SetQueueCallData;
        lock (Gate)
        {
            var q = QueueCalls.Find(x => x.Id == r.Id && x.QueueNumber == r.QueueNumber);
            if (q == null) return Handlers.Ack(false, $"No queue call {r.Id}");
            if (r.ShouldSerializeIsVisible() && !r.IsVisible) QueueCalls.Remove(q);
            else q.DealStatus = r.DealStatus;
        }
        return Handlers.Ack(true);
    }

    private static GenericMessage Delete(PbxRequest call)
    {
        var r = call.Request.DeleteCallHistory;
        lock (Gate)
        {
            if (r.Type == DeleteHistoryType.All) Calls.Clear();
            else Calls.RemoveAll(c => r.IdLists?.Contains(c.Id) == true);
        }
        return Handlers.Ack(true);
    }

    /// <summary>A connected call's last report: good both ways between the user and the party; none for others.</summary>
    private static GenericMessage QualityReport(PbxRequest call)
    {
        var id = call.Request.GetCallQualityReport.CallId;
        var reply = new ResponseCallQualityReport();
        lock (Gate)
        {
            var record = Calls.Find(c => c.Id == id);
            if (record?.HasQualityRecords == true)
                reply.Qualities.Add(new QualityReport
                {
                    CallID = id, Summary = Quality.AllGood, Mos = 4.3f,
                    Party1 = new QualityReport.LegReport { Number = call.Pbx.Options.Extension },
                    Party2 = new QualityReport.LegReport { Number = record.Connections.Parties[0].PartyDN }
                });
        }
        return reply.ToGm();
    }
}
