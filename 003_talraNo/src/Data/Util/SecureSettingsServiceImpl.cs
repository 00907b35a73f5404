/*
 * Stores string settings as one JSON dictionary in secure storage. Get and Save load and parse the
 * whole dictionary on every call. Save changes one key and writes the whole dictionary back under
 * a lock. Unreadable stored content reads as an empty dictionary.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Text;
using System.Text.Json;
using _talraNo.Data.Settings;
using Serilog;

namespace _talraNo.Data.Util;

internal class SecureSettingsServiceImpl : ISecureSettingsService
{
    private readonly ISecureStorage _storage;
    private readonly ILogger _logger;
    private readonly SemaphoreSlim _saveLock = new(1, 1);

    public SecureSettingsServiceImpl(ILoggerFactory loggerFactory, ISecureStorage storage)
    {
        _logger = loggerFactory.Get<SecureSettingsServiceImpl>();
        _storage = storage;
    }

    /// <summary>
    /// A missing key yields defaultValue; the work runs on each subscription, not when Get is
    /// called.
    /// </summary>
    public IObservable<string> Get(string key, string defaultValue) => Observable.FromAsync(
        async () => (await GetAllAsync()).TryGetValue(key, out var value) ? value : defaultValue);

    /// <summary>
    /// Read-modify-write of the whole dictionary; overlapping saves run one after another, so each
    /// loads the state the previous one wrote.
    /// </summary>
    public IObservable<Unit> Save(string key, string value) =>
        Observable.FromAsync(async () =>
        {
            // Without the lock, two saves could load the same state, and the later write would
            // drop the key set by the earlier one.
            await _saveLock.WaitAsync();
            try
            {
                var all = await GetAllAsync();
                all[key] = value;
                await SaveAllAsync(all);
            }
            finally
            {
                // Releasing in finally keeps a failed load or write from blocking every later
                // save.
                _saveLock.Release();
            }
            return Unit.Default;
        });

    private async Task<Dictionary<string, string>> GetAllAsync()
    {
        var json = await _storage.LoadAsync();
        // An empty store reads as no settings; the check relies on LoadAsync returning a non-null
        // string.
        if (json.Length == 0)
        {
            return [];
        }

        try
        {
            await using var stream = new MemoryStream(Encoding.UTF8.GetBytes(json));
            // The JSON literal null deserializes to null and is turned into an empty dictionary.
            return await JsonSerializer.DeserializeAsync<Dictionary<string, string>>(stream) ?? [];
        }
        catch (Exception e)
        {
            // After this fallback, the next Save writes back a dictionary holding only its own
            // key.
            _logger.Error(e, "Failed to get all settings");
            return [];
        }
    }

    private async Task SaveAllAsync(Dictionary<string, string> settings)
    {
        await using var stream = new MemoryStream();

        await JsonSerializer.SerializeAsync(stream, settings);
        // GetBuffer can be longer than the data written, so only the first Length bytes are
        // decoded; this also avoids the copy that ToArray makes.
        var json = Encoding.UTF8.GetString(stream.GetBuffer(), 0, (int)stream.Length);
        await _storage.SaveAsync(json);
    }
}
