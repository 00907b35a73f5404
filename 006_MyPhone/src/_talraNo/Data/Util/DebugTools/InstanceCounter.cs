/*
 * Gives each instance an increasing id and reports its lifecycle events to one Counter shared by
 * every InstanceCounter of the same T. That Counter is created and registered with
 * InstanceRegistry the first time InstanceCounter<T> is used.
 */
namespace _talraNo.Data.Util.DebugTools;

/// <summary>
///     Wraps old design patter: disposable with finalizer and constantly growing instance ids (incremental pattern)
/// </summary>
public sealed class InstanceCounter<T> : IInstanceId, IDisposable where T : class
{
    private static readonly Counter counter;
    private bool _disposed;

    static InstanceCounter()
    {
        // Disposal counts apply only when T implements IDisposable; otherwise Counter reports -1
        // for them.
        counter = new Counter(typeof(T).Name, typeof(T).IsAssignableTo(typeof(IDisposable)));
        InstanceRegistry.Instance.Register(counter);
    }

    public InstanceCounter()
    {
        InstanceId = counter.OnCreate();
    }

    ~InstanceCounter()
    {
        counter.OnFinalized();
    }

    public string Tag => counter.Tag;

    public int InstanceId { get; }

    public void Activate()
    {
        counter.OnActivated();
    }

    public void Deactivate()
    {
        counter.OnDeactivated();
    }

    /// <summary>
    /// Repeated calls count once; the finalizer is not suppressed here, so a disposed instance is
    /// still counted as finalized when collected.
    /// </summary>
    public void Dispose()
    {
        if (_disposed)
            return;

        _disposed = true;
        counter.OnDispose();
    }
}
