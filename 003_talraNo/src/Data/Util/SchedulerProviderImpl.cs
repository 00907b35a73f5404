using System.Reactive.Concurrency;
using _talraNo.Data.Util.Threading;
using ReactiveUI;

namespace _talraNo.Data.Util;

/// <summary>
///     Provides schedulers for different threads
/// </summary>
public class SchedulerProviderImpl : ISchedulerProvider
{
    /// <summary>
    /// Each scheduler and its thread are created once per process, on first access, and shared by
    /// every provider instance.
    /// </summary>
    private static readonly Lazy<Tuple<EventLoopScheduler, int>> _vceScheduler = CreateScheduler("VceThread");

    private static readonly Lazy<Tuple<EventLoopScheduler, int>> _singleWorkerScheduler =
        CreateScheduler("SingleWorkerThread");

    private readonly int _mainThreadId;

    public SchedulerProviderImpl()
    {
        // The constructing thread is taken as the main thread, so IsMainThread is only right if
        // this provider is built on the UI thread.
        _mainThreadId = Environment.CurrentManagedThreadId;
    }

    public IScheduler Main => RxApp.MainThreadScheduler;

    public IScheduler Vce => _vceScheduler.Value.Item1;

    public IScheduler Single => _singleWorkerScheduler.Value.Item1;

    public bool IsMainThread()
    {
        return Environment.CurrentManagedThreadId == _mainThreadId;
    }

    public bool IsVceThread()
    {
        // Reading Value here creates the scheduler and its thread if nothing has used them yet.
        return Environment.CurrentManagedThreadId == _vceScheduler.Value.Item2;
    }

    public bool IsSingleThread()
    {
        return Environment.CurrentManagedThreadId == _singleWorkerScheduler.Value.Item2;
    }

    private static Lazy<Tuple<EventLoopScheduler, int>> CreateScheduler(string threadName)
    {
        return new Lazy<Tuple<EventLoopScheduler, int>>(() =>
        {
            var threadId = -1;

            var scheduler = new EventLoopScheduler(threadStart =>
            {
                var thread = new Thread(threadStart)
                {
                    Name = threadName,
                    IsBackground = true
                };

                // this method can be called on any thread depending on what thread causes scheduler creation
                // luckily, it's synchronous so we can just assign callthreadid when the method is called
                threadId = thread.ManagedThreadId;
                return thread;
            });

            // The first Schedule makes the scheduler build its thread through the factory above,
            // synchronously, so threadId is set before the tuple is created; without it the tuple
            // would hold -1.
            scheduler.Schedule(() =>
            {
                // Installs the context only once, on the scheduler's own thread.
                if (SynchronizationContext.Current == null)
                {
                    // this runs on scheduler thread, ids of these two threads should match
                    SynchronizationContext.SetSynchronizationContext(
                        new SollavexSchedulerSynchronizationContext(scheduler, threadName));
                }
            });

            return Tuple.Create(scheduler, threadId);
        });
    }
}
