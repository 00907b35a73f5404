/*
 * An in-memory cache of T values that wraps one FusionCache named after the cache. Every entry
 * uses the configured duration, and a factory's result can be kept out of the cache by expiring it
 * at once. Each public member checks the disposed flag first, so calls made after Dispose throw
 * ObjectDisposedException.
 */
using ZiggyCreatures.Caching.Fusion;

namespace _talraNo.Data.Util;

internal sealed class MemCache<T> : ICache<T>
{
    private bool _disposed;
    private readonly FusionCache _cache;
    private readonly string _name;
    private readonly MemCacheOptions _memCacheOptions;

    public MemCache(string name, MemCacheOptions? memCacheOptions = null) {
        _name = name;
        _cache = Create(name);
        // With no options given, entries live for one hour.
        _memCacheOptions = memCacheOptions ?? MemCacheOptions.Default();
    }

    public async Task<T?> GetOrSetValueAsync(string key, Func<CancellationToken, Task<T?>> func,
        bool doNotSaveNull, CancellationToken token)
    {
        ThrowIfDisposed();
        return await _cache.GetOrSetAsync<T?>(key, async (context, cancelation) =>
            {
                var value = await func.Invoke(cancelation);
                // When doNotSaveNull is true, a null result gets a zero duration, so it is
                // returned to this caller but expires straight away, and the next call runs func
                // again. Any other result keeps the configured duration.
                if (value == null && doNotSaveNull)
                    context.Options.Duration = TimeSpan.FromSeconds(0);
                else
                    context.Options.Duration = _memCacheOptions.Duration;
                return value;
            }, new FusionCacheEntryOptions(_memCacheOptions.Duration),
            token);
    }

    public T GetOrSetValue(string key, Func<CancellationToken, T> func, CancellationToken token) {
        ThrowIfDisposed();
        // The synchronous version has no null handling, so whatever func returns is cached for the
        // full duration.
        return _cache.GetOrSet(key, cancelToken => func(cancelToken), new FusionCacheEntryOptions(_memCacheOptions.Duration), token);
    }

    public bool TryGet(string key, out T? value) {
        ThrowIfDisposed();
        var maybeResult = _cache.TryGet<T>(key);
        // A miss gives default(T) and false, which tells it apart from a stored null that comes
        // back with true.
        value = maybeResult.HasValue ? maybeResult.Value : default;
        return maybeResult.HasValue;
    }

    public void Set(string key, T? value) {
        ThrowIfDisposed();
        // The null-forgiving operator allows null values to be stored as entries.
        _cache.Set(key, value!, new FusionCacheEntryOptions(_memCacheOptions.Duration));
    }

    public void Clear() {
        ThrowIfDisposed();
        _cache.Clear();
    }

    public void Dispose() {
        // The lock serializes concurrent Dispose calls; the other methods only read the flag and
        // take no lock.
        lock (this) {
            _disposed = true;
            _cache.Dispose();
        }
    }

    private void ThrowIfDisposed() {
        // The cache name is added to the exception message so the disposed instance can be
        // identified.
        ObjectDisposedException.ThrowIf(_disposed, "MemCache - " + _name);
    }

    private static FusionCache Create(string name)
    {
        var options = new FusionCacheOptions()
        {
            CacheName = name
        };
        return new FusionCache(options);
    }

    private sealed class Box<BoxedT>(T value)
    {
        public T Value { get; } = value;
    }
}
