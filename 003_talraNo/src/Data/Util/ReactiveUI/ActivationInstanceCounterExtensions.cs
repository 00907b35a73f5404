/*
 * Ties an InstanceCounter's active count to ReactiveUI activation: each activation calls Activate,
 * and a disposable added to that activation's subscriptions calls Deactivate when deactivation
 * disposes them, so the two calls stay paired for views and view models alike.
 */
using System.Reactive.Disposables;
using _talraNo.Data.Util.DebugTools;
using ReactiveUI;

namespace _talraNo.Data.Util.ReactiveUI;

internal static class ActivationInstanceCounterExtensions
{
    public static void TrackVmActivation<TVm>(this InstanceCounter<TVm> counter, IActivatableViewModel vm)
        where TVm : class, IActivatableViewModel
    {
        vm.WhenActivated(subscriptions => { TrackActivation(counter, subscriptions); });
    }

    public static void TrackViewActivation<TView>(this InstanceCounter<TView> counter, TView vm)
        where TView : class, IActivatableView
    {
        vm.WhenActivated(subscriptions => { TrackActivation(counter, subscriptions); });
    }

    public static void TrackActivation<T>(this InstanceCounter<T> counter, CompositeDisposable subscriptions)
        where T : class
    {
        counter.Activate();

        // Registering Deactivate on the same CompositeDisposable makes it run when this activation
        // ends, balancing the Activate call above.
        Disposable.Create(counter.Deactivate)
            .DisposeWith(subscriptions);
    }
}
