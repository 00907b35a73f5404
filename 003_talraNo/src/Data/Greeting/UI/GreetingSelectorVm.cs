using System;
using System.Reactive.Disposables;
using _talraNo.Controls.Selectors;
using _talraNo.Data.Util;
using ReactiveUI;

namespace _talraNo.Data.Greeting.UI;

/// <summary>
/// Owns the subscription that feeds the selector from the greeting stream; the stream stays
/// subscribed until this is disposed.
/// </summary>
public sealed class GreetingSelectorVm : ReactiveObject, IDisposable
{
    public DynamicSelectorVm<GreetingItem> DynamicSelector { get; }

    private readonly CompositeDisposable _subscriptions = [];

    public GreetingSelectorVm(ISchedulerProvider schedulerProvider, IAsserts asserts,
        IObservable<System.Collections.Immutable.IImmutableList<GreetingItem>> greetingStream)
    {
        this.DynamicSelector = new(schedulerProvider, asserts);

        // The value Activate returns is kept so Dispose ends the stream feed; dropping it would
        // keep the selector subscribed.
        this.DynamicSelector
            .Activate(greetingStream)
            .DisposeWith(this._subscriptions);
    }

    public void Dispose()
    {
        this._subscriptions.Dispose();
    }
}
