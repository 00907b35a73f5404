/*
 * Pairs an agent number with an observable stream of its data items.
 */
namespace _talraNo.Data.Panel;

public interface IAgentItemProvider
{
    string Number { get; }

    IObservable<AgentDataItem> DataStream { get; }
}
