using System;
using System.Reactive;

namespace _talraNo.Data.CallHistory;

/// <summary>
/// Missed-call counts as streams; queue calls are counted across profiles, regular calls per
/// profile.
/// </summary>
public interface ICallHistoryMissedCallManager
{
    IObservable<int> MissedQueueCallsCountStream { get; }

    IObservable<int> GetMissedRegularCallsCountStream(string profileGuid);

    IObservable<Unit> MarkMissedRegularCallsAsSeen(string profileGuid);

    IObservable<Unit> MarkMissedQueueCallsAsSeen(string profileGuid);
}
