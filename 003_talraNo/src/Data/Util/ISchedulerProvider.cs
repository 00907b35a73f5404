/*
 * Rx schedulers named Vce, Main and Single, each with a matching current-thread check.
 */
using System.Reactive.Concurrency;

namespace _talraNo.Data.Util;

public interface ISchedulerProvider
{
    IScheduler Vce { get; }

    IScheduler Main { get; }

    IScheduler Single { get; }

    bool IsVceThread();

    bool IsMainThread();

    bool IsSingleThread();
}
