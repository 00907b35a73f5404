/*
 * Turns the per-queue statistics of the connected phone session into one aggregated statistic
 * stream for the panel. The constructor subscribes at once. Each session value switches to that
 * session's queue statistics, filtered by the current navigation selection, and pushes them into a
 * keyed cache. The public stream reads the cache and gathers changes arriving within 500 ms into
 * one snapshot. It then aggregates each snapshot into one item, or null, and replays the latest
 * result to new subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State.Queues;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using DynamicData;
using Serilog;

namespace _talraNo.Data.Panel;

public sealed class QueueStatisticManagerImpl : IQueueStatisticManager
{
    private readonly IPanelNavigationManager _panelNavigationManager;
    public IObservable<QueueStatisticItem> QueueStatisticStream { get; }

    /// <summary>
    /// Keyed by record Id; holds the records that pass the navigation filter for the current
    /// session.
    /// </summary>
    private readonly SourceCache<QStatisticRecord, int> _qStatisticCache = new(x => x.Id);
    public QueueStatisticManagerImpl(IPanelNavigationManager panelNavigationManager,
                                     ISchedulerProvider schedulerProvider,
                                     IProfileRegistry profileRegistry,
                                     IMyPhoneManager myPhoneManager)
    {
        _panelNavigationManager = panelNavigationManager;

        // Switch drops the previous session's subscription when a new session value arrives; a
        // null session maps to an empty sequence, so no new records come in.
        profileRegistry
            .ConnectedSessionOrNullStream(myPhoneManager)
            .Select(session => session is not null ? CurrentStatistic(session) : Observable.Empty<IChangeSet<QStatisticRecord, int>>())
            .Switch()
            .PopulateInto(_qStatisticCache);

        // Replay(1).RefCount() shares one cache subscription among all subscribers and hands each
        // new one the latest aggregate.
        QueueStatisticStream = _qStatisticCache
            .Connect()
            .Batch(TimeSpan.FromMilliseconds(500), schedulerProvider.Single)
            .ToCollection()
            .Select(AggregateStatistic)
            .Replay(1)
            .RefCount();
    }

    /// <summary>
    /// A record stays in the result only while the latest navigation selection admits it.
    /// Receptionist, AllQueue, AllCallsAndAgents and Team admit every record, SpecificQueue admits
    /// only the matching id, and no selection admits none. Any other destination throws, which
    /// errors the stream.
    /// </summary>
    private IObservable<IChangeSet<QStatisticRecord, int>> CurrentStatistic(IMyPhoneSession session)
    {
        // Each queue's statistic stream becomes change sets of records tagged with the queue id,
        // merged across all queues in the registry.
        return session.State
                      .QueuesRegistry
                      .Queues
                      .Connect()
                      .MergeManyChangeSets(parent => parent.Statistics
                                                          .Select(x => new QStatisticRecord(x, parent.Id))
                                                          .ToObservableChangeSet(x => x.Id))
                      .FilterOnObservable(queue => _panelNavigationManager
                                                 .SelectedNavigationItemStream
                                                 .Select(selectedItem => selectedItem?.Destination switch
                                                 {
                                                     PanelNavigationDestination.Receptionist => true,
                                                     PanelNavigationDestination.AllQueue => true,
                                                     PanelNavigationDestination.AllCallsAndAgents => true,
                                                     PanelNavigationDestination.Team => true,
                                                     PanelNavigationDestination.SpecificQueue => queue.Id == selectedItem.Id,
                                                     null => false,
                                                     _ => throw new InvalidOperationException()
                                                 }));
    }

    private static QueueStatisticItem? AggregateStatistic(IReadOnlyCollection<QStatisticRecord> queueStats)
    {
        // An empty snapshot yields null rather than an item of zeros.
        if (queueStats.Count == 0)
        {
            return null;
        }

        // These sums are the divisors for the two averages below: wait time is averaged over calls
        // in, servicing time over calls serviced.
        var sumOfCallsIn = queueStats.SumOrNull(stat => stat.Statistic?.TotalCallsIn);
        var sumOfCallsAnsw = queueStats.SumOrNull(stat => stat.Statistic?.TotalCallsServiced);

        return new QueueStatisticItem(
            queueStats.Max(x => x.Statistic?.LongestWaitingTime),
            queueStats.SumOrNull(stat => stat.Statistic?.TotalCallsServiced),
            AverageTime(queueStats.SumOrNull(x => x.Statistic?.TotalWaitingTime?.Ticks), sumOfCallsIn),
            AverageTime(queueStats.SumOrNull(x => x.Statistic?.TotalServicingTime?.Ticks), sumOfCallsAnsw),
            queueStats.SumOrNull(stat => stat.Statistic?.TotalCallsAbandoned),
            queueStats.SumOrNull(stat =>
            {
                // A record adds to the current call count only when both its waiting and polling
                // counts are known.
                var curCallsWaiting = stat.Statistic?.CurCallsWaiting;
                var curCallsPolling = stat.Statistic?.CurCallsPolling;

                return (curCallsWaiting, curCallsPolling) is (not null, not null)
                    ? curCallsWaiting + curCallsPolling
                    : null;
            }));
    }

    /// <summary>
    /// Divides total ticks by calls, e.g. 6000 ticks over 3 calls gives 2000 ticks. Zero calls
    /// gives TimeSpan.Zero even when the total is unknown. An unknown count, or an unknown total
    /// with a non-zero count, gives null.
    /// </summary>
    private static TimeSpan? AverageTime(long? totalTime, int? totalCalls)
    {
        return totalTime is { } time
            ? totalCalls switch
            {
                0 => TimeSpan.Zero,
                { } count => new TimeSpan(time / count),
                _ => null
            }
            : totalCalls switch
            {
                0 => TimeSpan.Zero,
                _ => null
            };
    }
}
