/*
 * Supplies the UI scheduler and two dedicated single-thread event-loop schedulers, plus checks for
 * whether the caller runs on each of their threads. The two worker schedulers are static and
 * lazily created, so all instances share them, and each thread starts on the first use of its
 * property or check.
 */
using System;
using System.Reactive.Concurrency;
using System.Threading;
using ReactiveUI;

#nullable enable


namespace _talraNo.Data.Util
{
    public class SchedulerProviderImpl : ISchedulerProvider
    {
        // get initial ThreadId from current thread, which initializes this class
        private readonly int _mainThreadId;

        public SchedulerProviderImpl()
        {
            _mainThreadId = Environment.CurrentManagedThreadId;
        }

        public IScheduler Main => RxApp.MainThreadScheduler;

        public IScheduler Vce => _vceScheduler.Value.Item1;

        public IScheduler Single => _singleWorkerScheduler.Value.Item1;

        /// <summary>
        /// True only on the thread that constructed this instance.
        /// </summary>
        public bool IsMainThread()
        {
            return Environment.CurrentManagedThreadId == _mainThreadId;
        }

        public bool IsVceThread()
        {
            return Environment.CurrentManagedThreadId == _vceScheduler.Value.Item2;
        }

        public bool IsSingleThread()
        {
            return Environment.CurrentManagedThreadId == _singleWorkerScheduler.Value.Item2;
        }

        private static Lazy<Tuple<EventLoopScheduler, int>> CreateScheduler(string threadName)
        {
            // Lazy's default mode is thread-safe, so concurrent first calls still create one
            // scheduler and one thread.
            return new Lazy<Tuple<EventLoopScheduler, int>>(() =>
            {
                int threadId = -1;
                var scheduler = new EventLoopScheduler(threadStart =>
                    {
                        var t = new Thread(threadStart) { Name = threadName, IsBackground = true };
                        // The factory runs when the first action is scheduled, which writes the
                        // captured threadId before Tuple.Create reads it; background threads do
                        // not keep the process alive.
                        threadId = t.ManagedThreadId;
                        return t;
                    });

                // Schedule lightweight no-op action on the thread started by EventLoopScheduler to initialize
                // its ManagedThreadId.
                scheduler.Schedule(() => { });

                return Tuple.Create(scheduler, threadId);
            });
        }

        private static readonly Lazy<Tuple<EventLoopScheduler, int>> _vceScheduler = CreateScheduler("VceThread");
        private static readonly Lazy<Tuple<EventLoopScheduler, int>> _singleWorkerScheduler = CreateScheduler("SingleWorkerThread");
    }
}
