/*
 * Holds the live state of one call queue: name, availability, statistics, waiting calls and
 * agents. Latest values sit in subjects and are exposed as de-duplicated, replayed streams.
 * AllConnections flattens the connections of every agent together with the waiting calls into one
 * cache and converts each entry with LocalConnectionServiceImpl.Convert. Update either replaces
 * the whole state or applies a partial message, and hands per-agent messages to Agent.Update
 * through UpdateAgents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DynamicData.Binding;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.Network.MyPhone.State.Queues;

internal class QueueImpl : IQueue
{
    private readonly BehaviorSubject<string> _nameSubj;
    private readonly BehaviorSubject<bool> _availableSubj;
    private readonly BehaviorSubject<QueueStatistics> _statisticSubj;

    /// <summary>
    /// Calls waiting in the queue, keyed by connection Id, and merged into AllConnections next to
    /// the agents' calls.
    /// </summary>
    private readonly SourceCache<LocalConnection, int> _waitingQueues =
        new SourceCache<LocalConnection, int>(static lc => lc.Id);

    /// <summary>
    /// Keyed by agent Id, and exposed through Agents as IAgent.
    /// </summary>
    private readonly SourceCache<Agent, int> _agents = new SourceCache<Agent, int>(static agent => agent.Id);

    public int Id { get; }
    public string Number { get; }
    public IObservable<bool> IsAvailable { get; }
    public IObservable<string> Name { get; }
    public IObservableCache<LocConnection, int> AllConnections { get; }
    public IObservableCache<IAgent, int> Agents { get; }
    public IObservable<Statistic> Statistics { get; }

    public QueueImpl(QueueStat stat)
    {
        Id = stat.Id;
        Number = stat.Number;

        _nameSubj = new BehaviorSubject<string>(stat.Name);
        _availableSubj = new BehaviorSubject<bool>(stat.Available);
        _statisticSubj = new BehaviorSubject<QueueStatistics>(stat.Stat);

        Name = _nameSubj.DistinctUntilChanged()
            .Replay(1)
            .RefCount();

        IsAvailable = _availableSubj.DistinctUntilChanged()
            .Replay(1)
            .RefCount();

        // Statistic.Create runs before DistinctUntilChanged, so duplicates are judged on the
        // converted value rather than the raw one.
        Statistics = _statisticSubj
            .Select(Statistic.Create)
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();

        // Compute the "flat" map of all connections in the queue from the tree.
        AllConnections = _agents
            .Connect()
            .MergeManyChangeSets(agent => agent.Connections.Connect())
            .MergeChangeSets(_waitingQueues.Connect())
            .Transform(static lc => LocalConnectionServiceImpl.Convert(lc))
            .AsObservableCache();

        // Casting keeps the concrete Agent private while Agents publishes the same instances.
        Agents = _agents
            .Cast<Agent, int, IAgent>(static agent => agent)
            .AsObservableCache();
        // The subjects are already seeded from this stat, so for a full update the repeated name
        // and availability are absorbed by DistinctUntilChanged. This call mainly fills the
        // waiting-call and agent caches.
        Update(stat);
    }

    internal void Update(QueueStat stat)
    {
        // A full update replaces everything, and a missing list empties the matching cache.
        if (stat.Action == ActionType.FullUpdate)
        {
            _nameSubj.OnNext(stat.Name);
            _availableSubj.OnNext(stat.Available);
            _statisticSubj.OnNext(stat.Stat);


            if (stat.WaitingCalls?.Items != null)
            {
                // Clearing and refilling inside one Edit gives subscribers a single change set
                // instead of an empty state followed by a refill.
                _waitingQueues.Edit(updater =>
                {
                    updater.Clear();
                    LcCacheUpdateUtils.ApplyUpdate(updater, stat.WaitingCalls.Items);
                });
            }
            else
            {
                _waitingQueues.Clear();
            }

            if (stat.Agents?.Items != null)
            {
                // Because the cache is cleared first, Lookup in UpdateAgents finds nothing, so
                // every agent in a full update is created as a new Agent object.
                _agents.Edit(updater =>
                {
                    updater.Clear();
                    UpdateAgents(updater, stat.Agents.Items);
                });
            }
            else
            {
                _agents.Clear();
            }
        }
        else if (stat.Action == ActionType.Updated)
        {
            // ShouldSerializeX acts as a presence check, so fields absent from a partial message
            // keep their current values.
            if (stat.ShouldSerializeName())
            {
                _nameSubj.OnNext(stat.Name);
            }

            if (stat.ShouldSerializeAvailable())
            {
                _availableSubj.OnNext(stat.Available);
            }

            // Unlike a full update, the existing waiting calls are kept and only the listed
            // changes are applied.
            if (stat.WaitingCalls?.Items != null)
            {
                _waitingQueues.Edit(updater => LcCacheUpdateUtils.ApplyUpdate(updater, stat.WaitingCalls.Items));
            }

            if (stat.Stat != null)
            {
                // Take(1) on a BehaviorSubject delivers its current value synchronously, so the
                // merge uses the latest stats before this method returns. A null current value
                // takes the incoming stat whole.
                _statisticSubj.Take(1).Subscribe(source => { _statisticSubj.OnNext(source == null ? stat.Stat : source.Merge(stat.Stat)); });
            }

            if (stat.Agents != null)
            {
                _agents.Edit(updater => UpdateAgents(updater, stat.Agents.Items));
            }
        }
    }

    /// <summary>
    /// Formats connections as a comma-joined list of Id and capability mask, for logging.
    /// </summary>
    public static string LcLog(IEnumerable<LocalConnection> lcs)
        => lcs.Select(static lc => $"(Lc {lc.Id}, caps={lc.CallCapabilitiesMask})").JoinToString(", ");


    /// <summary>
    /// For a known Id, FullUpdate and Inserted update the existing Agent in place, so its streams
    /// and its connection feed into AllConnections stay live without a cache change. An unknown Id
    /// creates a new Agent for this queue. Updated messages for unknown Ids are dropped, and
    /// Deleted removes the agent along with its connections from AllConnections.
    /// </summary>
    void UpdateAgents(ISourceUpdater<Agent, int> updater, List<QueueAgent> items)
    {
        foreach (var queueAgent in items)
        {
            switch (queueAgent.Action)
            {
                case ActionType.FullUpdate:
                case ActionType.Inserted:
                {
                    var existing = updater.Lookup(queueAgent.Id);
                    if (existing.HasValue)
                    {
                        existing.Value.Update(queueAgent);
                    }
                    else
                    {
                        updater.AddOrUpdate(new Agent(Id, queueAgent));
                    }
                }
                    break;
                case ActionType.Updated:
                {
                    var existing = updater.Lookup(queueAgent.Id);
                    if (existing.HasValue)
                    {
                        existing.Value.Update(queueAgent);
                    }
                }
                    break;
                case ActionType.Deleted:
                    updater.RemoveKey(queueAgent.Id);
                    break;
            }
        }
    }
}
