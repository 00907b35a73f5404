using System;
using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading;

namespace _talraNo.Data.Util.Threading;

public sealed class SollavexSchedulerSynchronizationContext : SynchronizationContext
{
    private readonly EventLoopScheduler _scheduler;
    private readonly string _threadName;

    public SollavexSchedulerSynchronizationContext(
        EventLoopScheduler dispatcherQueue,
        string threadName)
    {
        ArgumentNullException.ThrowIfNull(dispatcherQueue);
        ArgumentException.ThrowIfNullOrWhiteSpace(threadName);
        _scheduler = dispatcherQueue;
        _threadName = threadName;
    }

    public override void Post(SendOrPostCallback d, object? state)
    {
        ArgumentNullException.ThrowIfNull(d);
        // Work runs on the event loop's single thread in posted order.
        _scheduler.Schedule((Action)(() =>
        {
            try
            {
                d(state);
            }
            catch (Exception ex)
            {
                // Rethrowing after tagging lets the scheduler's own error handling see the thread
                // id and name.
                ex.AddCaughtOnTid().AddThreadName(_threadName);
                throw;
            }
        }));
    }

    [Obsolete("This method is not supported")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void Send(SendOrPostCallback d, object? state) =>
        throw new NotSupportedException("The send method is not supported, use Post instead.");

    /// <summary>
    /// The copy shares the same scheduler, so copies still post to the same thread.
    /// </summary>
    public override SynchronizationContext CreateCopy() => new SollavexSchedulerSynchronizationContext(_scheduler, _threadName);
}
