/*
 * Records a managed thread id, either passed in or taken from the constructing thread, and
 * compares later callers against it. On a mismatch it either reports false or throws
 * InvalidOperationException.
 */
namespace _BRIVOLIA.Client.Util.DebugTools;

internal readonly struct ThreadChecker
{
    private const string _errorMsg = "Must be called on the same thread which was used for construction of the object";
    private readonly int _mainThreadId;

    internal ThreadChecker(int mainThreadId)
        => _mainThreadId = mainThreadId;

    public ThreadChecker()
        => _mainThreadId = Thread.CurrentThread.ManagedThreadId;

    internal bool IsSameThread()
        => Thread.CurrentThread.ManagedThreadId == _mainThreadId;

    internal void ThrowIfNotSameThread()
    {
        if (Thread.CurrentThread.ManagedThreadId == _mainThreadId)
        {
            return;
        }
        throw new InvalidOperationException(_errorMsg);
    }
}
