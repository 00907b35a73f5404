/*
 * Counts creations and disposals for each class T. All InstanceCounter<T> objects share one
 * Counter, which is registered with InstanceRegistry when the type is first used, and each object
 * gets the next sequential InstanceId.
 */
namespace _talraNo.Data.Util.DebugTools;

public sealed class InstanceCounter<T> : IInstanceId, IDisposable
    where T : class
{
    private static readonly Counter counter;

    static InstanceCounter()
    {
        counter = new Counter(typeof(T).Name);
        InstanceRegistry.Instance.Register(counter);
    }

    public InstanceCounter()
    {
        InstanceId = counter.OnCreate();
    }

    public string Tag => counter.Tag;
    public int InstanceId { get; }

    private bool _disposed;

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        // The flag makes a repeated Dispose count only once toward Disposed.
        _disposed = true;
        counter.OnDispose();
    }
}
