using System;
using System.Threading;
using Microsoft.UI.Dispatching;
using WinRT;

namespace _talraNo.Data.Util.Threading;

/// <summary>
/// Provides a mechanism for executing code on a specific <see cref="DispatcherQueue"/>.
/// </summary>
/// <remarks>
/// This class ensures that code is executed on a specific <see cref="DispatcherQueue"/>.
/// It is particularly useful for scenarios where code needs to be executed on a specific thread,
/// such as in the WinUI framework.
/// </remarks>
internal sealed class SollavexDispatcherQueueSynchronizationContext : DispatcherQueueSynchronizationContext
{
    private readonly DispatcherQueue _dispatcherQueue;

    public SollavexDispatcherQueueSynchronizationContext(DispatcherQueue dispatcherQueue) : base(dispatcherQueue)
    {
        ArgumentNullException.ThrowIfNull(dispatcherQueue);
        _dispatcherQueue = dispatcherQueue;
    }

    public override void Post(SendOrPostCallback d, object? state)
    {
        ArgumentNullException.ThrowIfNull(d);
        // The return value of TryEnqueue is ignored, so a post to a queue that has shut down is
        // dropped silently.
        _dispatcherQueue.TryEnqueue(() =>
        {
            try
            {
                d(state);
            }
            catch (Exception ex)
            {
                // The exception is tagged with the dispatcher thread id before being reported,
                // because it cannot be rethrown to the poster from here.
                ex.AddCaughtOnTid();
                // If this is called from native code (C++, ObjC, etc), this will propagate unhandled exceptions
                // to PLATFORM native code via IUnhandledErrorDetection.ReportUnhandledError.
                ExceptionHelpers.ReportUnhandledError(ex);
            }
        });
    }
}
