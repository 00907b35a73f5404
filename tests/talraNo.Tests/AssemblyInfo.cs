// The tests start stand-in PBXs, engines and timers of their own; run side by side on a loaded machine their
// waits time out now and then, so the collections run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace talraNo.Tests
{
    /// <summary>System.Reactive's Windows build hooks CoreApplication's suspend/resume events for periodic timers
    /// (Buffer/Sample over time); off Windows that WinRT call fails and the half-made WinRT module's finalizer
    /// crashes the test host. The tests take Rx's platform services without host lifecycle notifications.</summary>
    internal sealed class NoHostLifecycle : System.Reactive.PlatformServices.IPlatformEnlightenmentProvider
    {
        private readonly System.Reactive.PlatformServices.IPlatformEnlightenmentProvider _rx =
#pragma warning disable CS0618
            System.Reactive.PlatformServices.PlatformEnlightenmentProvider.Current;

        public T GetService<T>(params object[] args) where T : class =>
            typeof(T) == typeof(System.Reactive.PlatformServices.IHostLifecycleNotifications) ? null : _rx.GetService<T>(args);

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Install() =>
            System.Reactive.PlatformServices.PlatformEnlightenmentProvider.Current = new NoHostLifecycle();
#pragma warning restore CS0618
    }
}
