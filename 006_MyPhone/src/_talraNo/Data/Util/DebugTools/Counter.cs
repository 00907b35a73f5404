/*
 * Tallies lifecycle events for one tracked type and derives the alive, uncollected and active
 * counts from their differences. Counts that do not apply to a non-disposable type read as -1.
 */
namespace _talraNo.Data.Util.DebugTools;

public class Counter
{
    private const int NO_VALUE = -1;
    private int _disposed;
    private string _tag;
    private bool _isDisposable;

    public Counter(string tag, bool isDisposable)
    {
        _tag = tag;
        _isDisposable = isDisposable;
    }

    public int OnCreate()
    {
        // Returns the new total, so the first call returns 1 and each later call returns one more.
        var newCreated = Created + 1;
        Created = newCreated;
        return newCreated;
    }

    public void OnActivated()
    {
        var newActivated = Activated + 1;
        Activated = newActivated;
    }

    public void OnDeactivated()
    {
        var newDeactivated = Deactivated + 1;
        Deactivated = newDeactivated;
    }

    public void OnDispose()
    {
        // For a non-disposable type the read yields -1, so each call stores 0 and the count stays
        // 0.
        var newDisposed = Disposed + 1;
        Disposed = newDisposed;
    }

    public void OnFinalized()
    {
        var newFinalized = Finalized + 1;
        Finalized = newFinalized;
    }

    public string Tag => _tag;
    public int Created { get; private set; }

    public int Disposed
    {
        get => _isDisposable ? _disposed : NO_VALUE;
        private set => _disposed = value;
    }

    public int Finalized { get; private set; }

    /// <summary>
    /// Example: 5 created and 3 disposed gives 2 alive; a non-disposable type gives -1.
    /// </summary>
    public int Alive => _isDisposable ? Created - Disposed : NO_VALUE;
    /// <summary>
    /// Counts instances not yet finalized, whether disposed or not.
    /// </summary>
    public int Uncollected => Created - Finalized;
    public int Activated { get; private set; }
    public int Deactivated { get; private set; }
    public int Active => Activated - Deactivated;
}
