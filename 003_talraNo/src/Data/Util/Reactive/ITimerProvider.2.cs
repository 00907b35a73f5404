using System;
using System.Reactive;

namespace _talraNo.Data.Util.Reactive
{
    /// <summary>
    /// Shares one ticking stream rather than a timer per caller.
    /// </summary>
    public interface ITimerProvider
    {
        IObservable<Unit> OneSecondStream { get; }
    }
}
