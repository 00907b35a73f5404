/*
 * Read-only view of a queue: a fixed Id and Number, plus reactive availability, name, statistics,
 * and int-keyed DynamicData caches of connections and agents.
 */
using DynamicData;
using _talraNo.Telephony;

namespace _talraNo.Data.Network.MyPhone.State.Queues;

public interface IQueue
{
    int Id { get; }

    string Number { get; }

    IObservable<bool> IsAvailable { get; }

    IObservable<string> Name { get; }

    IObservableCache<LocConnection, int> AllConnections { get; }

    IObservableCache<IAgent, int> Agents { get; }

    IObservable<Statistic> Statistics { get; }
}
