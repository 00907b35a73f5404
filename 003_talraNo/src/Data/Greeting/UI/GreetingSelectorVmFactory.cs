using _talraNo.Controls.Selectors;
using _talraNo.Data.Util;
using System;
using System.Collections.Immutable;
using System.Reactive.Disposables;

namespace _talraNo.Data.Greeting.UI;

/// <summary>
/// Holds the shared scheduler and assert services so callers supply only the greeting stream.
/// </summary>
public class GreetingSelectorVmFactory
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IAsserts _asserts;

    public GreetingSelectorVmFactory(ISchedulerProvider _schedulerProvider, IAsserts _asserts)
    {
        this._schedulerProvider = _schedulerProvider;
        this._asserts = _asserts;
    }

    /// <summary>
    /// Each call builds a new view model, and the caller must dispose it.
    /// </summary>
    public GreetingSelectorVm Create(IObservable<IImmutableList<GreetingItem>> greetingStream)
    {
        return new GreetingSelectorVm(this._schedulerProvider, this._asserts, greetingStream);
    }
}
