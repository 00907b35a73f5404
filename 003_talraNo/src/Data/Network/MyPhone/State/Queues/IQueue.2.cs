/*
 * Declares a queue with fixed id and number, observable availability, name and statistics, and
 * DynamicData caches of connections and agents keyed by int.
 */
using System.Collections.Immutable;
using _talraNo.Telephony;
using DynamicData;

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
