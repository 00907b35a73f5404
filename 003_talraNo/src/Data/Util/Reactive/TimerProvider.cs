using System.Reactive;
using System.Reactive.Linq;

namespace _talraNo.Data.Util.Reactive;

// rx based timer provider, interval is not 100% precise, but it's enough
public class TimerProvider
    : ITimerProvider
{
    public TimerProvider(ISchedulerProvider schedulerProvider)
    {
        // One shared timer runs on the main scheduler while anyone is subscribed; StartWith gives
        // each new subscriber an immediate tick.
        OneSecondStream = Observable.Interval(TimeSpan.FromSeconds(1), schedulerProvider.Main)
            .SelectUnit()
            .Publish()
            .RefCount()
            .StartWith(Unit.Default);
    }

    public IObservable<Unit> OneSecondStream { get; }
}
