/*
 * Keeps a cache of per-queue statistic records for the active profile's connected session,
 * filtered by the panel's selected navigation item, and publishes one aggregated statistic item
 * whenever that cache changes. A profile change or a session change switches to a new source, and
 * a null profile or session clears the cache on the single scheduler. Downstream, the cached
 * records are collected, reduced to their statistics and folded into one item.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Timers;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Calls;
using _talraNo.Data.Network.MyPhone.State.Queues;
using _talraNo.Data.Notification;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using CallItem = _talraNo.Data.Network.MyPhone.Calls.CallItem;
using DynamicData;
using System.Linq;
using Statistic = _talraNo.Data.Network.MyPhone.State.Queues.Statistic;

namespace _talraNo.Data.Panel;

public class QueueStatisticManagerImpl : IQueueStatisticManager
{
    private readonly IPanelNavigationManager _panelNavigationManager;
    public IObservable<QueueStatisticItem> QueueStatisticStream { get; }

    private readonly SourceCache<QStatisticRecord, int> _qStatisticCache =
        new(x => x.Id);


    public QueueStatisticManagerImpl(
        IPanelNavigationManager panelNavigationManager,
        ISchedulerProvider schedulerProvider,
        IProfileRegistry profileRegistry,
        IAsserts asserts,
        IMyPhoneManager myPhoneManager)
    {
        _panelNavigationManager = panelNavigationManager;

        _qStatisticCache.PopulateInto(profileRegistry
            .GetActiveProfileStreamGuid()
            .ObserveOn(schedulerProvider.Single)
            .SwitchMap(profileGuid =>
            {
                // Records already applied stay in the cache after switching to an empty stream, so
                // the explicit Clear is what removes the previous profile's statistics.
                if (profileGuid == null)
                {
                    asserts.AssertSingleThread();
                    _qStatisticCache.Clear();
                    return Observable.Empty<IChangeSet<QStatisticRecord, int>>();
                }

                return myPhoneManager
                    .ConnectedSessionOrNullStream(profileGuid)
                    .ObserveOn(schedulerProvider.Single)
                    .SwitchMap(session =>
                    {
                        if (session == null)
                        {
                            asserts.AssertSingleThread();
                            _qStatisticCache.Clear();
                            return Observable.Empty<IChangeSet<QStatisticRecord, int>>();
                        }

                        return CurrentStatistic(session);
                    });
            }));

        // Replay(1) with RefCount shares one subscription to the cache among all subscribers and
        // gives late subscribers the most recent aggregate.
        QueueStatisticStream = _qStatisticCache.Connect()
            .ToCollection()
            .Select(stat => stat.Select(x => x.Statistic).ToReadOnlyList())
            .Select(AgrigateStatistic)
            .Replay(1)
            .RefCount();
    }

    /// <summary>
    /// Flattens every queue's Statistics into records keyed by Id and tagged with the owning
    /// queue's Id, then filters them again each time the selected navigation item changes.
    /// </summary>
    private IObservable<IChangeSet<QStatisticRecord, int>> CurrentStatistic(IMyPhoneSession session)
    {
        return session.State.QueuesRegistry.Queues.Connect()
            .MergeManyChangeSets(parent => parent.Statistics
                .Select(x => new QStatisticRecord(x, parent.Id))
                .ToObservableChangeSet(x => x.Id)
            ).FilterOnObservable(
                queue => _panelNavigationManager.SelectedNavigationItemStream.Select(selectedItem =>
                {
                    // A null selection hides every record; an unlisted destination throws inside
                    // the stream and ends it with an error.
                    if (selectedItem == null) return false;

                    return selectedItem.Destination switch
                    {
                        PanelNavigationDestination.All => true,
                        PanelNavigationDestination.AllQueue => true,
                        PanelNavigationDestination.SpecificQueue => queue.Id == selectedItem.Id,

                        _ => throw new InvalidOperationException()
                    };
                }));
    }

    /// <summary>
    /// Average waiting time is divided by calls in, but average servicing time by calls serviced,
    /// so the two averages use different denominators.
    /// </summary>
    private QueueStatisticItem AgrigateStatistic(IReadOnlyCollection<Statistic> queueStats)
    {
        var allCallsServed = queueStats.SumOrNull(stat => stat?.TotalCallsServiced);
        var allCallsTotal = queueStats.SumOrNull(stat => stat?.TotalCallsIn);
        
        return new QueueStatisticItem(

            queueStats.Max(x=> x?.LongestWaitingTime),
            queueStats.SumOrNull(stat => stat?.TotalCallsServiced),
            AverageTime(queueStats.SumOrNull(x => x?.TotalWaitingTime?.Ticks), allCallsTotal),
            AverageTime(queueStats.SumOrNull(x => x?.TotalServicingTime?.Ticks), allCallsServed),
            queueStats.SumOrNull(stat => stat?.TotalCallsAbandoned),
            queueStats.SumOrNull(stat => (stat?.CurCallsWaiting + stat?.CurCallsPolling))
        );
    }

    /// <summary>
    /// Integer tick division truncates: 1000 ticks over 3 calls gives 333 ticks. Zero calls gives
    /// TimeSpan.Zero even when totalTime is null, and a null count gives null.
    /// </summary>
    private static TimeSpan? AverageTime(long? totalTime, int? totalCalls)
    {
        if (totalTime != null && totalCalls != null && totalCalls != 0)
        {
            return new TimeSpan((long)totalTime / (int)totalCalls);
        }

        if (totalCalls == 0)
        {
            return TimeSpan.Zero;
        }
        
        return null;
    }
}
