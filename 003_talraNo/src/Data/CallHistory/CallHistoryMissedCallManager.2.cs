using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DynamicDataExt;
using _talraNo.Data.Util.Generic;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.CallHistory;

public record AbandonedQCallsAccumulator(int AccCount, int MissedCalls);

interface IAbandonedCallsCounter
{
    public sealed record ResetAbandonedCallsCounter(int NewCallsCount) : IAbandonedCallsCounter;
    public sealed record UpdateAbandonedCallsCounter(int NewCallsCount) : IAbandonedCallsCounter;
}

public sealed class CallHistoryMissedCallManager : ICallHistoryMissedCallManager
{
    private readonly IProfileRegistry _profileRegistry;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly Subject<IAbandonedCallsCounter.ResetAbandonedCallsCounter> _resetAbandonedCallsSubj =
        new();

    public IObservable<int> MissedQueueCallsCountStream { get; }

    public CallHistoryMissedCallManager(IProfileRegistry profileRegistry, IMyPhoneManager myPhone)
    {
        _profileRegistry = profileRegistry;
        _myPhoneManager = myPhone;
        MissedQueueCallsCountStream = GetMissedQueueCallsCountStream();
        // Keeps the replayed stream connected for the manager's lifetime, so the baseline taken
        // from the first total is not lost when outside subscribers come and go.
        MissedQueueCallsCountStream.Subscribe();
    }

    private IObservable<int> GetMissedQueueCallsCountStream()
    {
        return _profileRegistry.GetActiveProfileGuidStream()
                                .SwitchMap(currentProfileGuid =>
                                                currentProfileGuid == null
                                                    ? Observable.Return(0)
                                                    : _myPhoneManager.GetSession(currentProfileGuid)
                                                                     .SwitchMap(currentSession =>
                                                                     {
                                                                         if (currentSession != null) {
                                                                            // The reset subject is merged inside each session,
                                                                            // so a reset only affects the scan of the session
                                                                            // that is active at that moment.
                                                                            return currentSession.State.QueuesStream.Select(SumQueueCalls)
                                                                                          .Select(x => new IAbandonedCallsCounter.UpdateAbandonedCallsCounter(x))
                                                                                          .Cast<IAbandonedCallsCounter>()
                                                                                          .Merge(_resetAbandonedCallsSubj.Cast<IAbandonedCallsCounter>())
                                                                                          .Scan(null as AbandonedQCallsAccumulator, AbandonedCallsCounter)
                                                                                          .Select(x => x?.MissedCalls ?? 0)
                                                                                          .StartWith(0);
                                                                         }
                                                                         return Observable.Return(0);
                                                                     }))
                                .DistinctUntilChanged()
                                .Replay(1)
                                .RefCount();
    }

    /// <summary>
    /// Folds queue totals into a baseline (AccCount) and the count above it (MissedCalls). Example:
    /// baseline 5, new total 8 gives 3 missed; a reset at 8 gives baseline 8 and 0 missed.
    /// </summary>
    private static AbandonedQCallsAccumulator AbandonedCallsCounter(AbandonedQCallsAccumulator? acc, IAbandonedCallsCounter abandonedCallsCounter)
    {
        if (abandonedCallsCounter is IAbandonedCallsCounter.ResetAbandonedCallsCounter reset)
        {
            return new (reset.NewCallsCount, 0);
        }

        if (abandonedCallsCounter is IAbandonedCallsCounter.UpdateAbandonedCallsCounter update)
        {
            // The first total seen after subscribing is taken as the baseline, so calls abandoned
            // before that are never shown as missed.
            if (acc is null) { return new (update.NewCallsCount, 0); }

            // A total below the baseline means the server counter went down, so the new total
            // becomes the baseline and nothing counts as missed.
            if (acc.AccCount > update.NewCallsCount) { return new (update.NewCallsCount, 0); }

            return new (acc.AccCount, update.NewCallsCount - acc.AccCount);
        }

        // Only the two counter records are ever merged into the scan, so any other type here is
        // unexpected input.
        throw new InvalidDataException("Invalid update exception");
    }

    public IObservable<int> GetMissedRegularCallsCountStream(string profileGuid)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);
        return _myPhoneManager.MyInfoOrNullStream(profileGuid)
                              .Select(myInfo => myInfo?.MissedCallsCount ?? 0)
                              .DistinctUntilChanged();
    }

    public IObservable<Unit> MarkMissedRegularCallsAsSeen(string profileGuid)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);
        return _myPhoneManager.Request(profileGuid, new RequestResetMyMissedCalls().ToGm()).SelectUnit();
    }

    public IObservable<Unit> MarkMissedQueueCallsAsSeen(string profileGuid)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);
        return _myPhoneManager.GetSession(profileGuid)
                   .Take(1)
                   .SwitchMap(currentSession =>
                   {
                       if (currentSession != null) {
                           // Reads only the current queue snapshot and pushes its total as the new
                           // baseline, which drops the missed queue count to 0.
                           return currentSession.State.QueuesStream
                                                .Take(1)
                                                .Select(SumQueueCalls)
                                                .Select(newTotalQueueCallsCount =>
                                                {
                                                    _resetAbandonedCallsSubj.OnNext(new IAbandonedCallsCounter.ResetAbandonedCallsCounter(newTotalQueueCallsCount));
                                                    return Unit.Default;
                                                });
                       }
                       return Observable.Return(Unit.Default);
                   });
    }

    private static int SumQueueCalls(Queues queues)
        => queues.Items.Sum(queue => queue.Stat == null
                                    ? 0
                                    : ParseTotalQueueCallsCount(queue.Stat.TotalCallsAbandoned));

    /// <summary>
    /// Text that is not a number counts as 0, so one bad queue statistic cannot break the sum.
    /// </summary>
    private static int ParseTotalQueueCallsCount(string totalQueueCallsCount)
    {
        if (!int.TryParse(totalQueueCallsCount, out var intCallsCount)) { return 0; }
        return intCallsCount;
    }
}
