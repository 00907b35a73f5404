/*
 * Named in-memory cache over MemoryCache in which every operation locks the instance, so calls
 * from several threads run one at a time. Values are wrapped in Box before storage. Clear swaps in
 * a fresh MemoryCache with the same name and limit, and any call after Dispose throws
 * ObjectDisposedException.
 */
using System;
using System.Runtime.Caching;
using System.Collections.Specialized;

namespace _talraNo.Data.Util;

public interface ICache<T>
{
    public T? Get(string key);

    public bool TryGet(string key, out T? result);

    public void Add(string key, T value);

    public void Clear();
}

internal class MemCache<T>(string name, long memoryLimit = MemCache<T>.DefaultMemoryLimitBytes) : ICache<T>, IDisposable
{
    public const long DefaultMemoryLimitBytes = 100 * 1024;

    private readonly CacheItemPolicy _defaultCachePolicy = new CacheItemPolicy();

    private bool _disposed;
    /// <summary>
    /// Created through Create, so a non-positive memoryLimit throws while the object is being
    /// constructed.
    /// </summary>
    private MemoryCache _cache = Create(name, memoryLimit);

    private readonly string _name = name;
    private readonly long _memoryLimit = memoryLimit;

    public T Get(string key)
    {
        // A missing key yields default(T), so here a stored default and a missing key look the
        // same. TryGet tells them apart.
        TryGet(key, out var result);
        return result;
    }

    public bool TryGet(string key, out T result)
    {
        lock (this)
        {
            ThrowIfDisposed();
            if(!_cache.Contains(key))
            {
                result = default;
                return false;
            }
            var box = (Box<T>) _cache.Get(key);
            result = box.Value;
            return true;
        }
    }

    public void Add(string key, T value)
    {
        lock (this)
        {
            ThrowIfDisposed();
            // MemoryCache.Add leaves an existing entry for the key unchanged rather than replacing
            // it.
            _cache.Add(key, new Box<T>(value), _defaultCachePolicy);
        }
    }

    public void Clear()
    {
        lock (this)
        {
            ThrowIfDisposed();
            _cache.Dispose();
            _cache = Create(_name, _memoryLimit);
        }
    }

    public void Dispose()
    {
        lock (this)
        {
            _disposed = true;
            _cache.Dispose();
        }
    }

    private void ThrowIfDisposed()
    {
        ObjectDisposedException.ThrowIf(_disposed, $"MemCache - {_name}");
    }

    private static MemoryCache Create(string name, long memoryLimit)
    {
        if (memoryLimit <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(memoryLimit), memoryLimit, "must be positive");
        }
        return new MemoryCache(name, new NameValueCollection { { "CacheMemoryLimit", memoryLimit.ToString() } });
    }

    /// <summary>
    /// The wrapper lets null values of T be stored, because MemoryCache rejects null values.
    /// </summary>
    private class Box<BoxedT>(T value)
    {
        public T Value { get; } = value;
    }
}
