/*
 * Disposable string-keyed cache with get-or-set through a factory (async or sync, with
 * cancellation), plus direct set, try-get and clear.
 */
using System.Threading;

namespace _talraNo.Data.Util;

public interface ICache<T> : IDisposable
{
    /// <summary>
    /// doNotSaveNull appears only on this async overload.
    /// </summary>
    Task<T?> GetOrSetValueAsync(string key,
        Func<CancellationToken, Task<T?>> func,
        bool doNotSaveNull,
        CancellationToken token);

    T? GetOrSetValue(string key, Func<CancellationToken, T?> func, CancellationToken token);

    void Set(string key, T value);

    bool TryGet(string key, out T? value);

    void Clear();
}
