using Microsoft.UI.Dispatching;

namespace _talraNo.Data.Util.Threading;

/// <summary>
///     Wraps queue and adds additional data regarding error call stacks for easier debugging
///     When we use a lamda when Posting block to the queue, the exception stack trace is cut off at the queue.
///     So, there is no way to trace where was original work Posted from.
/// </summary>
internal sealed class SollavexDispatcherQueueSynchronizationContext(DispatcherQueue dispatcherQueue)
    : DispatcherQueueSynchronizationContext(dispatcherQueue)
{
    private readonly DispatcherQueue _dispatcherQueue =
        dispatcherQueue ?? throw new ArgumentNullException(nameof(dispatcherQueue));

    public override void Post(SendOrPostCallback d, object? state)
    {
        // A null callback fails when posting rather than later on the queue.
        ArgumentNullException.ThrowIfNull(d);

        _dispatcherQueue.TryEnqueue(() =>
        {
            try
            {
                d(state);
            }
            catch (Exception ex)
            {
                // Tags the catching thread, then reports through the WinRT unhandled-error path so
                // the failure reaches the app's unhandled-error handling instead of being
                // swallowed.
                ex.AddCaughtOnTid();

                // rethrow and cause application error
                // don't try to swallow exception
                WinRT.ExceptionHelpers.ReportUnhandledError(ex);
            }
        });
    }
}
