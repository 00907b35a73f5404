/*
 * Declares a queue agent with its id, owning queue id, number, and info and statistics streams.
 */
using _talraNo.Data.Network.MyPhone.State;

namespace _talraNo.Data.Network.MyPhone.State.Queues;

public interface IAgent
{
    int Id { get; }

    int QueueId { get; }

    string Number { get; }

    IObservable<AgentInfo> InfoStream { get; }

    IObservable<AgentStat> StatisticsStream { get; }
}
