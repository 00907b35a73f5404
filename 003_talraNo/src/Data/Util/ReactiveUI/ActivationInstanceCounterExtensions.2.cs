using System.Reactive.Disposables;

namespace _talraNo.Data.Util.ReactiveUI;

using DebugTools;
using global::ReactiveUI;

internal static class ActivationInstanceCounterExtensions
{
    public static void TrackVmActivation<TVm>(this InstanceCounter<TVm> counter, IActivatableViewModel vm)
        where TVm : class, IActivatableViewModel =>
        vm.WhenActivated(subscriptions => counter.TrackActivation(subscriptions));

    public static void TrackViewActivation<TView>(this InstanceCounter<TView> counter, TView vm)
        where TView : class, IActivatableView =>
        vm.WhenActivated(subscriptions => counter.TrackActivation(subscriptions), (IViewFor?)null);

    public static void TrackActivation<T>(this InstanceCounter<T> counter, CompositeDisposable subscriptions)
        where T : class
    {
        counter.Activate();
        // The counter is decremented when the activation's subscriptions are disposed, so each
        // Activate is paired with one Deactivate.
        Disposable.Create(counter.Deactivate).DisposeWith(subscriptions);
    }
}
