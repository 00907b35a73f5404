/*
 * Tracks missed-call counts for a profile. The regular count comes straight from the profile's
 * info stream. The queue count is worked out locally as how far the summed abandoned-call totals
 * of all queues have risen past a baseline. The queue stream follows the active profile guid and
 * switches to that profile's session. It merges totals from queue stats with resets that
 * MarkMissedQueueCallsAsSeen pushes through a shared subject, then folds both with Scan. Replay(1)
 * with RefCount and the constructor's own subscription keep the latest count ready for new
 * subscribers.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using MyPhone.Notifications.Extensions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;

namespace _talraNo.Data.CallHistory
{
    public sealed class CallHistoryMissedCallManager : ICallHistoryMissedCallManager
    {
        private readonly IProfileRegistry _profileRegistry;
        private readonly IMyPhoneManager _myPhoneManager;

        public IObservable<int> MissedQueueCallsCountStream { get; }

        /// <summary>
        /// Carries resets from MarkMissedQueueCallsAsSeen into the queue pipeline. A Subject only
        /// delivers to current subscribers, so a reset reaches only the session pipeline subscribed
        /// at that moment.
        /// </summary>
        private readonly Subject<IAbandonedCallsCounter.ResetAbandonedCallsCounter>
            _resetAbandonedCallsSubj =
                new Subject<IAbandonedCallsCounter.ResetAbandonedCallsCounter>();

        public CallHistoryMissedCallManager(IProfileRegistry profileRegistry, IMyPhoneManager myPhone)
        {
            _profileRegistry = profileRegistry;
            _myPhoneManager = myPhone;
            MissedQueueCallsCountStream = GetMissedQueueCallsCountStream();

            // This subscription holds the RefCount above zero, so the replayed pipeline runs from
            // construction instead of waiting for the first outside subscriber.
            MissedQueueCallsCountStream.Subscribe();
        }

        private IObservable<int> GetMissedQueueCallsCountStream() =>
            _profileRegistry
                .GetActiveProfileGuidStream()
                .SwitchMap(currentProfileGuid =>
                    currentProfileGuid == null
                        ? Observable.Return(0)
                        : _myPhoneManager.GetSession(currentProfileGuid).SwitchMap(currentSession =>
                        {
                            // A null session or a null profile guid yields 0. StartWith(0) emits 0
                            // until the first queue stats arrive.
                            if (currentSession != null)
                            {
                                // Updates and resets go into one sequence, so Scan applies them in
                                // arrival order, starting from a null accumulator.
                                return Observable.Merge<IAbandonedCallsCounter>(
                                        currentSession.State.QueuesStream.Select(SumQueueCalls)
                                            .Select(x => new IAbandonedCallsCounter.UpdateAbandonedCallsCounter(x)),
                                        _resetAbandonedCallsSubj)
                                    .Scan<IAbandonedCallsCounter, AbandonedQCallsAccumulator?>(null, AbandonedCallsCounter)
                                    .Select(x => x?.MissedCalls ?? 0)
                                    .StartWith(0);
                            }
                            return Observable.Return(0);
                        })
                )
                .DistinctUntilChanged()
                .Replay(1)
                .RefCount();

        /// <summary>
        /// Keeps a baseline (AccCount) and reports growth above it. From baseline 5, an update of 8
        /// keeps baseline 5 with MissedCalls 3. A later update of 4 becomes the new baseline with 0
        /// missed. A reset of 8 sets baseline 8 with 0 missed.
        /// </summary>
        private static AbandonedQCallsAccumulator AbandonedCallsCounter(AbandonedQCallsAccumulator? acc,
            IAbandonedCallsCounter abandonedCallsCounter)
        {
            switch (abandonedCallsCounter)
            {
                case IAbandonedCallsCounter.ResetAbandonedCallsCounter reset:
                    return new AbandonedQCallsAccumulator(reset.NewCallsCount, MissedCalls: 0);
                case IAbandonedCallsCounter.UpdateAbandonedCallsCounter update:
                    if (acc == null)
                    {
                        return new AbandonedQCallsAccumulator(update.NewCallsCount, MissedCalls: 0);
                    }
                    else if (acc.AccCount > update.NewCallsCount)
                    {
                        // A total below the baseline means the server counter went down, so the
                        // new total becomes the baseline and nothing counts as missed.
                        return new AbandonedQCallsAccumulator(update.NewCallsCount, MissedCalls: 0);
                    }
                    else
                    {
                        return new AbandonedQCallsAccumulator(acc.AccCount,
                            update.NewCallsCount - acc.AccCount);
                    }
            }

            // Reached only for a counter type other than the two handled cases.
            throw new InvalidDataException("Invalid update exception");
        }

        public IObservable<int> GetMissedRegularCallsCountStream(string profileGuid)
        {
            ArgumentNullException.ThrowIfNull(profileGuid, nameof(profileGuid));
            // A null info maps to 0, and repeated counts are suppressed.
            return _myPhoneManager.MyInfoOrNullStream(profileGuid)
                .Select(myInfo => myInfo?.MissedCallsCount ?? 0)
                .DistinctUntilChanged();
        }

        public IObservable<Unit> MarkMissedRegularCallsAsSeen(string profileGuid)
        {
            ArgumentNullException.ThrowIfNull(profileGuid, nameof(profileGuid));
            return _myPhoneManager
                .Request(profileGuid, new MyPhone.Notifications.RequestResetMyMissedCalls().ToGm()).SelectUnit();
        }

        public IObservable<Unit> MarkMissedQueueCallsAsSeen(string profileGuid)
        {
            ArgumentNullException.ThrowIfNull(profileGuid, nameof(profileGuid));
            // Take(1) on both the session and the queues makes this one-shot, so it completes
            // after one reset instead of following later changes.
            return _myPhoneManager.GetSession(profileGuid).Take(1)
                .SwitchMap(currentSession =>
                {
                    if (currentSession != null)
                    {
                        return currentSession.State.QueuesStream.Take(1)
                            .Select(SumQueueCalls).Select(newTotalQueueCallsCount =>
                            {
                                // The reset uses the current summed total as the new baseline, so
                                // the queue count drops to 0. This runs only when the returned
                                // observable is subscribed.
                                _resetAbandonedCallsSubj.OnNext(
                                    new IAbandonedCallsCounter.ResetAbandonedCallsCounter(newTotalQueueCallsCount));

                                return Unit.Default;
                            });
                    }
                    return Observable.Return(Unit.Default);
                });
        }

        /// <summary>
        /// A queue with null stats adds 0. Totals of "3", "abc" and a null stat sum to 3.
        /// </summary>
        private static int SumQueueCalls(MyPhone.Notifications.Queues queues) =>
            queues.Items.Sum(queue =>
                queue.Stat == null ? 0 : ParseTotalQueueCallsCount(queue.Stat.TotalCallsAbandoned));

        /// <summary>
        /// Text that does not parse as an int counts as 0.
        /// </summary>
        private static int ParseTotalQueueCallsCount(string totalQueueCallsCount) =>
            int.TryParse(totalQueueCallsCount, out var utcCounter) ? utcCounter : 0;
    }
}
