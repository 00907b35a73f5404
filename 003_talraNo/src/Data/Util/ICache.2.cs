/*
 * Declares a disposable string-keyed cache with add, get, try-get and clear.
 */
using System;

namespace _talraNo.Data.Util;

public interface ICache<T> : IDisposable
{
    void Add(string key, T value);

    T Get(string key);

    bool TryGet(string key, out T result);

    void Clear();
}
