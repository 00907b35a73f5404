/*
 * Queue agent with id, queue id, number, and info and statistics streams.
 */
namespace _talraNo.Data.Network.MyPhone.State.Queues;

using System;

public interface IAgent
{
    int Id { get; }
    int QueueId { get; }
    string Number { get; }
    IObservable<AgentInfo> InfoStream { get; }
    IObservable<AgentStat> StatisticsStream { get; }
}
