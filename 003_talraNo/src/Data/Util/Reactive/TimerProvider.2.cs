using System;
using System.Reactive;
using System.Reactive.Linq;

namespace _talraNo.Data.Util.Reactive;

public class TimerProvider : ITimerProvider
{
    /// <summary>
    /// Publish and RefCount share one timer among subscribers and stop it when the last one leaves.
    /// </summary>
    public TimerProvider(ISchedulerProvider schedulerProvider) =>
        OneSecondStream = Observable.Interval(TimeSpan.FromSeconds(1), schedulerProvider.Main)
            .SelectUnit()
            .Publish()
            .RefCount()
            .StartWith(Unit.Default);

    public IObservable<Unit> OneSecondStream { get; }
}
