/*
 * Provides OneSecondStream, a Unit stream for one-second ticks.
 */
using System.Reactive;

namespace _talraNo.Data.Util.Reactive;

public interface ITimerProvider
{
    IObservable<Unit> OneSecondStream { get; }
}
