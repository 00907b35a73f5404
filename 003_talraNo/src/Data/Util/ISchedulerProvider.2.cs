using System;
using System.Reactive.Concurrency;

namespace _talraNo.Data.Util;

/// <summary>
/// IAsserts has matching thread checks for these three schedulers.
/// </summary>
public interface ISchedulerProvider
{
    /// <summary>
    /// This scheduler should be used instead of <code>Scheduler.CurrentThread</code>,
    /// as this is only valid for the UI thread.
    ///
    /// This scheduler runs actions on the one thread allocated to the vce-library.
    /// </summary>
    IScheduler Vce { get; }

    /// <summary>
    /// Runs actions on the main (UI) thread
    /// </summary>
    IScheduler Main { get; }

    /// <summary>
    /// Runs actions on any single dedicated worker thread
    /// </summary>
    IScheduler Single { get; }

    /// <summary>
    /// Checks whether the current thread is the vce thread
    /// <br></br>
    /// </summary>
    bool IsVceThread();

    /// <summary>
    /// Checks whether the current thread is the ui/main thread
    /// </summary>
    bool IsMainThread();

    /// <summary>
    /// Counterpart of IsVceThread and IsMainThread for the Single scheduler.
    /// </summary>
    bool IsSingleThread();
}
