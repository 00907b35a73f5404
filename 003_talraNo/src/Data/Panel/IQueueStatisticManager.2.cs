namespace _talraNo.Data.Panel;

public interface IQueueStatisticManager
{
    /// <summary>
    /// A single stream of statistic items, not keyed per queue.
    /// </summary>
    IObservable<QueueStatisticItem> QueueStatisticStream { get; }
}
