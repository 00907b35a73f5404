using System.Reactive.Concurrency;

namespace _talraNo.Data.Util.Threading;

/// <summary>
///     Wraps <see cref="EventLoopScheduler" /> and adds additional data regarding error call stacks for easier debugging
///     Basically re-implements <see cref="SollavexDispatcherQueueSynchronizationContext" />.
/// </summary>
public sealed class SollavexSchedulerSynchronizationContext(EventLoopScheduler dispatcherQueue, string threadName)
    : SynchronizationContext
{
    private readonly EventLoopScheduler _scheduler =
        dispatcherQueue ?? throw new ArgumentNullException(nameof(dispatcherQueue));

    /// <summary>
    /// A null, empty or whitespace name throws.
    /// </summary>
    private readonly string _threadName = string.IsNullOrWhiteSpace(threadName)
        ? throw new ArgumentNullException(nameof(threadName))
        : threadName;

    /// <summary>
    /// Queues the callback on the scheduler thread and returns at once.
    /// </summary>
    public override void Post(SendOrPostCallback d, object? state)
    {
        ArgumentNullException.ThrowIfNull(d);

        // might be an issue: results in additional set of calls
        // during capture such threads will be wrapped again etc.
        // alternative is to duplicate TaskScheduler wrapper with additional handling
        // which is also half-basked
        _scheduler.Schedule(() =>
        {
            try
            {
                d(state);
            }
            catch (Exception ex)
            {
                // Tags the exception, then uses throw; so the original stack trace is kept when it
                // leaves the scheduler thread.
                ex.AddCaughtOnTid().AddThreadName(_threadName);

                // we can still throw from here, it's the only way to expose thrown exceptions
                // since this callback is run eventually within EventLoopScheduler thread proc
                throw;
            }
        });
    }


    public override void Send(SendOrPostCallback d, object? state)
    {
        // Synchronous sends to this context always throw.
        throw new NotSupportedException("The send method is not supported, use Post instead.");
    }

    /// <summary>
    /// The copy shares the same scheduler, so work posted through it still runs on the same thread.
    /// </summary>
    public override SynchronizationContext CreateCopy()
    {
        // create a copy of the context for each scheduler
        return new SollavexSchedulerSynchronizationContext(_scheduler, _threadName);
    }
}
