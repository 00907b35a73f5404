/*
 * Exposes queue statistics as a single observable stream of items.
 */
using System;

namespace _talraNo.Data.Panel;

public interface IQueueStatisticManager
{
    IObservable<QueueStatisticItem> QueueStatisticStream { get; }
}
