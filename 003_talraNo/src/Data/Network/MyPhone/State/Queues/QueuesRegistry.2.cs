/*
 * Keeps a live cache of queues built from queue notifications and exposes three read-only views of
 * it. OnUpdate ignores every notification until the first full update arrives. After that, it
 * applies full refreshes, inserts, per-item updates and deletions inside one Edit call. Queues
 * exposes the cache as IQueue. AllAgents flattens every queue's agents into (queue, agent) pairs
 * keyed by QueueAgentId, and LcCache merges every queue's connections into one cache.
 */
using MyPhone.Notifications;
using _talraNo.Telephony;
using DynamicData;

namespace _talraNo.Data.Network.MyPhone.State.Queues;

public class QueuesRegistry
{
    /// <summary>
    /// Compares pairs by queue id and agent id rather than by instance, and is passed to the agent
    /// merge in the constructor.
    /// </summary>
    private static readonly QAndAgentComparer _qAndAgentComparer = new();

    private readonly SourceCache<QueueImpl, int> _queues = new(static queue => queue.Id);
    /// <summary>
    /// Set by the first FullUpdate and never reset, so notifications received before the initial
    /// snapshot are dropped.
    /// </summary>
    private bool _hasFullUpdate;

    public QueuesRegistry()
    {
        Queues = _queues.Cast<QueueImpl, int, IQueue>(static queue => queue).AsObservableCache();

        AllAgents = Queues.Connect().MergeManyChangeSets(static queue =>
        {
            // Agents are rekeyed with the owning queue's id, so agent 7 in queues 1 and 2 becomes
            // the separate keys (1,7) and (2,7).
            return queue.Agents.Connect().ChangeKey(agent => new QueueAgentId(queue.Id, agent.Id)).Transform(agent => (queue, agent));
        }, _qAndAgentComparer).AsObservableCache();

        LcCache = Queues.Connect()
            .MergeManyChangeSets(
                static queue =>
                    queue.AllConnections.Connect()
            ).AsObservableCache();
    }

    public IObservableCache<IQueue, int> Queues { get; }

    public IObservableCache<(IQueue queue, IAgent agent), QueueAgentId> AllAgents { get; }

    public IObservableCache<LocConnection, int> LcCache { get; }

    public void OnUpdate(global::MyPhone.Notifications.Queues queueUpdate)
    {
        if (queueUpdate.Action == ActionType.FullUpdate) _hasFullUpdate = true;
        if (!_hasFullUpdate) return;

        _queues.Edit(updater =>
        {
            switch (queueUpdate.Action)
            {
                default:
                    break;

                case ActionType.FullUpdate:
                    // Emptying the cache before re-adding means queues absent from the snapshot
                    // disappear.
                    _queues.Clear();
                    queueUpdate.Items.ForEach(queueStat => AddQueue(updater, queueStat));
                    break;

                case ActionType.Inserted:
                    queueUpdate.Items.ForEach(queueStat => AddQueue(updater, queueStat));
                    break;

                case ActionType.Updated:
                    queueUpdate.Items.ForEach(queueStat => UpdateQueue(updater, queueStat));
                    break;

                case ActionType.Deleted:
                    // A Deleted notification empties the whole cache, whatever its items contain.
                    _queues.Clear();
                    break;
            }
        });
    }

    private static void AddQueue(ISourceUpdater<QueueImpl, int> updater, QueueStat stat)
    {
        var rs = new QueueImpl(stat);
        // AddOrUpdate replaces any cached queue with the same Id.
        updater.AddOrUpdate(rs);
    }

    private void UpdateQueue(ISourceUpdater<QueueImpl, int> updater, QueueStat stat)
    {
        // The item's own action decides the outcome: an unknown id is added only on FullUpdate,
        // Deleted removes the queue, and FullUpdate or Updated modifies it.
        var item = _queues.Lookup(stat.Id);
        if (!item.HasValue)
        {
            if (stat.Action == ActionType.FullUpdate)
                AddQueue(updater, stat);

            return;
        }

        if (stat.Action == ActionType.Deleted)
        {
            updater.RemoveKey(stat.Id);
            return;
        }

        var shouldUpdate = stat.Action is ActionType.FullUpdate or ActionType.Updated;
        // Updates the existing instance in place instead of replacing it in the cache.
        if (shouldUpdate) item.Value.Update(stat);
    }

    private class QAndAgentComparer : IEqualityComparer<(IQueue queue, IAgent agent)>
    {
        public virtual bool Equals(
            (IQueue queue, IAgent agent) x,
            (IQueue queue, IAgent agent) y)
        {
            return x.queue.Id == y.queue.Id && x.agent.Id == y.agent.Id;
        }

        public int GetHashCode((IQueue queue, IAgent agent) obj)
        {
            // Uses the same two ids as Equals, so pairs that are equal hash alike.
            return HashCode.Combine(obj.queue.Id, obj.agent.Id);
        }
    }
}
