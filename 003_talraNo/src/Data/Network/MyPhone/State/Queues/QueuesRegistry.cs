/*
 * Keeps the set of queues built from server notifications and exposes flattened views of them.
 * OnUpdate ignores messages until the first Full one arrives. After that, it routes each message
 * to a rebuild, add or per-queue update path inside one cache edit. AllAgents and LcCache are
 * derived in the constructor by merging each queue's agent and connection caches, so they follow
 * queue additions and removals.
 */
using System.Reactive.Linq;
using DynamicData;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using QueuesT = MyPhone.Notifications.Queues;

namespace _talraNo.Data.Network.MyPhone.State.Queues;

public class QueuesRegistry
{
    /// <summary>
    /// Stays false until a Full message is seen; earlier messages have no baseline and are dropped.
    /// </summary>
    private bool _hasFullUpdate;
    private readonly SourceCache<QueueImpl, int> _queues = new(queue => queue.Id);

    public IObservableCache<IQueue, int> Queues { get; }

    public IObservableCache<(IQueue Queue, IAgent Agent), QueueAgentId> AllAgents { get; }

    public IObservableCache<Telephony.LocConnection, int> LcCache { get; }

    public QueuesRegistry()
    {
        Queues = _queues.Cast(queue => (IQueue)queue).AsObservableCache();

        // Agent keys are only unique within a queue, so each is rekeyed by QueueAgentId; e.g.
        // agent 7 in queues 1 and 2 becomes (1,7) and (2,7).
        AllAgents = Queues.Connect()
            .MergeManyChangeSets(
                queue => queue.Agents
                    .Connect()
                    .ChangeKey(agent => new QueueAgentId(queue.Id, agent.Id))
                    .Transform(agent => (queue, agent)))
            .AsObservableCache();

        LcCache = Queues.Connect()
            .MergeManyChangeSets(queue => queue.AllConnections.Connect())
            .AsObservableCache();
    }

    public void OnUpdate(QueuesT queueUpdate)
    {
        if (queueUpdate.Action == ActionType.Full)
        {
            _hasFullUpdate = true;
        }

        if (!_hasFullUpdate)
        {
            return;
        }

        _queues.Edit(updater =>
        {
            switch (queueUpdate.Action)
            {
                case ActionType.Full:
                    // A Full message replaces the whole set, so existing queues are cleared before
                    // the listed ones are added.
                    _queues.Clear();
                    queueUpdate.Items.ForEach(queueStat => AddQueue(updater, queueStat));
                    break;
                case ActionType.New:
                    queueUpdate.Items.ForEach(queueStat => AddQueue(updater, queueStat));
                    break;
                case ActionType.PartialUpdate:
                    queueUpdate.Items.ForEach(queueStat => UpdateQueue(updater, queueStat));
                    break;
                case ActionType.Remove:
                    _queues.Clear();
                    break;
                default:
                    return;
            }
        });
    }

    private static void AddQueue(ISourceUpdater<QueueImpl, int> updater, QueueStat stat)
    {
        var queue = new QueueImpl(stat);
        updater.AddOrUpdate(queue);
    }

    /// <summary>
    /// Dispatches on the queue's own action: an unknown id is added only on Full, Remove deletes
    /// it, and PartialUpdate or Full feed the existing queue's Update.
    /// </summary>
    private void UpdateQueue(ISourceUpdater<QueueImpl, int> updater, QueueStat stat)
    {
        var current = _queues.Lookup(stat.Id);
        if (!current.HasValue)
        {
            if (stat.Action == ActionType.Full)
            {
                AddQueue(updater, stat);
            }

            return;
        }

        if (stat.Action == ActionType.Remove)
        {
            updater.RemoveKey(stat.Id);
            return;
        }

        if (stat.Action is ActionType.PartialUpdate or ActionType.Full)
        {
            current.Value.Update(stat);
        }
    }
}
