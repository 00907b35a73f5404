/*
 * Holds the live state of one call queue and turns server updates into reactive streams and
 * caches. The constructor seeds subjects from the initial stat. It then wraps each subject in
 * DistinctUntilChanged plus Replay(1).RefCount, so subscribers share one upstream and get the
 * latest distinct value. AllConnections merges every agent's connection cache with the
 * waiting-call cache into one converted cache. Update applies either a full replacement or a
 * field-by-field delta, and UpdateAgents handles the per-agent actions.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Telephony;
using _talraNo.Data.Util;
using DynamicData;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.Network.MyPhone.State.Queues;

internal sealed class QueueImpl : IQueue
{
    private readonly BehaviorSubject<string> _nameSubj;
    private readonly BehaviorSubject<bool> _availableSubj;
    private readonly BehaviorSubject<QueueStatistics> _statisticSubj;
    /// <summary>
    /// Calls waiting in the queue, keyed by connection id; fed into AllConnections alongside the
    /// agents' own connections.
    /// </summary>
    private readonly SourceCache<LocalConnection, int> _waitingQueues = new(lc => lc.Id);
    private readonly SourceCache<Agent, int> _agents = new(agent => agent.Id);

    public QueueImpl(QueueStat stat)
    {
        ArgumentNullException.ThrowIfNull(stat, nameof(stat));

        Id = stat.Id;
        Number = stat.Number;
        _nameSubj = new BehaviorSubject<string>(stat.Name);
        _availableSubj = new BehaviorSubject<bool>(stat.Available);
        _statisticSubj = new BehaviorSubject<QueueStatistics>(stat.Stat);
        Name = _nameSubj.DistinctUntilChanged().Replay(1).RefCount();
        IsAvailable = _availableSubj.DistinctUntilChanged().Replay(1).RefCount();
        // Raw statistics go through Statistic.Create before the distinct check, so equality is
        // judged on the converted value.
        Statistics = _statisticSubj.Select(Statistic.Create).DistinctUntilChanged().Replay(1).RefCount();

        // Agent connections are flattened first and then merged with waiting calls, so a change in
        // either source re-emits through the converted cache.
        AllConnections = _agents
            .Connect()
            .MergeManyChangeSets(agent => agent.Connections.Connect())
            .MergeChangeSets(_waitingQueues.Connect())
            .Transform(Telephony.LocalConnectionServiceImpl.Convert)
            .AsObservableCache();
        // A cast view over the same cache, so later edits to _agents show up here.
        Agents = _agents.Cast(agent => (IAgent)agent).AsObservableCache();
        // Running Update on the initial stat loads its waiting calls and agents according to its
        // Action; repeated name and availability values are dropped by DistinctUntilChanged.
        Update(stat);
    }
    public int Id { get; }
    public string Number { get; }
    public IObservable<bool> IsAvailable { get; }
    public IObservable<string> Name { get; }
    public IObservableCache<Telephony.LocConnection, int> AllConnections { get; }
    public IObservableCache<IAgent, int> Agents { get; }
    public IObservable<Statistic> Statistics { get; }
    
    internal void Update(QueueStat stat)
    {
        switch (stat.Action)
        {
            // Full update replaces every field; a null waiting-call or agent list means the queue
            // now has none, so that cache is cleared.
            case ActionType.FullUpdate:
                _nameSubj.OnNext(stat.Name);
                _availableSubj.OnNext(stat.Available);
                _statisticSubj.OnNext(stat.Stat);

                if (stat.WaitingCalls?.Items is not null)
                {
                    _waitingQueues.Edit(updater =>
                    {
                        // Clearing first inside the same edit drops entries absent from the new
                        // list while emitting a single change set.
                        updater.Clear();
                        LcCacheUpdateUtils.ApplyUpdate(updater, stat.WaitingCalls!.Items);
                    });
                }
                else
                {
                    _waitingQueues.Clear();
                }

                if (stat.Agents?.Items is not null)
                {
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

                break;
            // Delta: only fields the message marks as present are pushed, and a missing
            // waiting-call list leaves the cache as it is instead of clearing it.
            case ActionType.Updated:
                if (stat.ShouldSerializeName())
                {
                    _nameSubj.OnNext(stat.Name);
                }

                if (stat.ShouldSerializeAvailable())
                {
                    _availableSubj.OnNext(stat.Available);
                }

                if (stat.WaitingCalls?.Items is not null)
                {
                    _waitingQueues.Edit(updater =>
                    {
                        LcCacheUpdateUtils.ApplyUpdate(updater, stat.WaitingCalls!.Items);
                    });
                }

                // Partial statistics are combined with the current value via Merge instead of
                // replacing it; when no value is held yet, the delta is taken as is.
                if (stat.Stat is not null)
                {
                    var currentStat = _statisticSubj.Value;
                    if (currentStat is null)
                    {
                        _statisticSubj.OnNext(stat.Stat);
                    }
                    else
                    {
                        _statisticSubj.OnNext(currentStat.Merge(stat.Stat));
                    }
                }
                
                if (stat.Agents is not null)
                {
                    _agents.Edit(updater =>
                    {
                        UpdateAgents(updater, stat.Agents!.Items);
                    });
                }
                break;
        }
        return;
    }

    /// <summary>
    /// Formats connections for logging, e.g. two connections give "(Lc 1, caps=...), (Lc 2,
    /// caps=...)".
    /// </summary>
    public static string LcLog(IEnumerable<LocalConnection> lcs) => lcs.Select(lc => $"(Lc {lc.Id}, caps={lc.CallCapabilitiesMask})").JoinToString(", ");

    /// <summary>
    /// Applies each agent's action in list order: FullUpdate and Inserted upsert, keeping and
    /// updating an existing Agent object instead of replacing it; Updated touches only known agents
    /// and ignores unknown ids; Deleted removes the key.
    /// </summary>
    private void UpdateAgents(ISourceUpdater<Agent, int> updater, List<QueueAgent> items)
    {
        foreach (var queueAgent in items)
        {
            switch (queueAgent.Action)
            {
                case ActionType.FullUpdate:
                case ActionType.Inserted:
                    var old = updater.Lookup(queueAgent.Id);
                    if (old.HasValue)
                    {
                        old.Value.Update(queueAgent);
                    }
                    else
                    {
                        // The new agent is given this queue's Id.
                        updater.AddOrUpdate(new Agent(Id, queueAgent));
                    }
                    break;
                case ActionType.Updated:
                    var current = updater.Lookup(queueAgent.Id);
                    if (current.HasValue)
                    {
                        current.Value.Update(queueAgent);
                    }
                    break;
                case ActionType.Deleted:
                    updater.RemoveKey(queueAgent.Id);
                    break;
            }
        }
    }
}
