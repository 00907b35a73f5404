// Stand-in for ReactiveUI.WinUI (not served): ReactiveUI loads "ReactiveUI.WinUI.Registrations" from this assembly.
// It registers WinUI view activation (Loaded/Unloaded) and, outside unit tests, the dispatcher as main-thread scheduler.
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Splat;

namespace ReactiveUI.WinUI;

public class Registrations : IWantsToRegisterStuff
{
    public void Register(Action<Func<object>, Type> registerFunction)
    {
        // This stub registers only the activation fetcher and the main-thread scheduler; the
        // library's WinUI registrations also add its platform property observers, binding hooks
        // and type converters.
        registerFunction(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));
        if (!ModeDetector.InUnitTestRunner())
        {
            RxApp.MainThreadScheduler = new WaitForDispatcherScheduler(() => new DispatcherQueueScheduler(DispatcherQueue.GetForCurrentThread()));
        }
    }
}

/// <summary>A FrameworkElement is active while it is loaded.</summary>
public class ActivationForViewFetcher : IActivationForViewFetcher
{
    public int GetAffinityForView(Type view) => typeof(FrameworkElement).IsAssignableFrom(view) ? 10 : 0;

    public IObservable<bool> GetActivationForView(IActivatableView view)
    {
        if (view is not FrameworkElement element)
        {
            return Observable.Empty<bool>();
        }
        var loaded = Observable.FromEvent<RoutedEventHandler, bool>(
            handler => (_, _) => handler(true), h => element.Loaded += h, h => element.Loaded -= h);
        var unloaded = Observable.FromEvent<RoutedEventHandler, bool>(
            handler => (_, _) => handler(false), h => element.Unloaded += h, h => element.Unloaded -= h);
        return loaded.Merge(unloaded).DistinctUntilChanged();
    }
}

/// <summary>Runs work on a WinUI DispatcherQueue.</summary>
public class DispatcherQueueScheduler : LocalScheduler
{
    private readonly DispatcherQueue _queue;

    public DispatcherQueueScheduler(DispatcherQueue queue) => _queue = queue ?? throw new ArgumentNullException(nameof(queue));

    public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
    {
        var result = new SingleAssignmentDisposable();
        if (dueTime <= TimeSpan.Zero)
        {
            _queue.TryEnqueue(() =>
            {
                if (!result.IsDisposed)
                {
                    result.Disposable = action(this, state);
                }
            });
            return result;
        }
        var timer = _queue.CreateTimer();
        timer.Interval = dueTime;
        timer.IsRepeating = false;
        timer.Tick += (_, _) =>
        {
            timer.Stop();
            if (!result.IsDisposed)
            {
                result.Disposable = action(this, state);
            }
        };
        timer.Start();
        return new CompositeDisposable(result, Disposable.Create(timer.Stop));
    }
}
