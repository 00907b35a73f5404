/*
 * Keeps string settings as one JSON object in a platform secure store and exposes per-key reads
 * and writes as observables. Each read loads and parses the whole object. Each write loads it,
 * sets one key and stores it all back. A one-slot semaphore runs writes one at a time so
 * concurrent saves cannot drop each other's changes; reads take no lock.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using _BRIVOLIA.Client.Platform;
using Microsoft.Extensions.Logging;

namespace _BRIVOLIA.Client.Util.Settings;

/// <summary>
/// Implements settings functionality via secure storage.
/// </summary>
public sealed partial class SecureSettingsService : ISecureSettingsService
{
    private readonly ILogger _logger;
    private readonly ISecureStorage _storage;
    private readonly SemaphoreSlim _saveLock = new(1, 1);

    public SecureSettingsService(ILogger<SecureSettingsService> logger, ISecureStorage storage)
    {
        _logger = logger;
        _storage = storage;
    }

    /// <inheritdoc />
    public IObservable<string> Get(string key, string defaultValue)
    {
        // FromAsync defers the work, so storage is read on each subscription, not when Get is
        // called.
        return Observable.FromAsync(async () =>
        {
            var settings = await GetAllAsync().ConfigureAwait(false);
            // A missing key yields defaultValue, and so does an unreadable store, because
            // GetAllAsync then returns an empty dictionary.
            return settings.TryGetValue(key, out string? value) ? value : defaultValue;
        });
    }

    /// <inheritdoc />
    public IObservable<Unit> Save(string key, string value)
    {
        return Observable.FromAsync(async () =>
        {
            await _saveLock.WaitAsync().ConfigureAwait(false);
            try
            {
                var settings = await GetAllAsync().ConfigureAwait(false);
                settings[key] = value;
                await SaveAllAsync(settings).ConfigureAwait(false);
            }
            finally
            {
                // Releasing in finally keeps a failing load or store from leaving later saves
                // waiting.
                _saveLock.Release();
            }
            return Unit.Default;
        });
    }

    private async Task<Dictionary<string, string>> GetAllAsync()
    {
        var jsonString = await _storage.LoadAsync().ConfigureAwait(false);
        // An empty stored string means nothing has been saved yet.
        if (jsonString.Length == 0)
        {
            return new Dictionary<string, string>();
        }

        try
        {
            await using var stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            return (await JsonSerializer.DeserializeAsync(stream, SettingsSerializerContext.Default.SecureSettings)
                       .ConfigureAwait(false)) ??
                   new Dictionary<string, string>();
        }
        catch (Exception error)
        {
            // Parse errors are logged at Critical level and treated as an empty settings set
            // instead of propagating.
            LogError(error, "Failed to get all settings");
            return new Dictionary<string, string>();
        }
    }

    private async Task SaveAllAsync(Dictionary<string, string> settings)
    {
        using var stream = new MemoryStream();
        await JsonSerializer.SerializeAsync(stream, settings, SettingsSerializerContext.Default.SecureSettings)
            .ConfigureAwait(false);

        // GetBuffer exposes the stream's whole internal array, which can be longer than the data
        // written, so only the first Length bytes are decoded.
        ReadOnlySpan<byte> buffer = stream.GetBuffer();
        var jsonString = Encoding.UTF8.GetString(buffer[..(int)stream.Length]);
        await _storage.SaveAsync(jsonString).ConfigureAwait(false);
    }


    [LoggerMessage(Level = LogLevel.Critical, Message = "{message}")]
    public static partial void LogException(ILogger logger, string message, Exception ex);
    
    private void LogError(Exception ex, string message) => LogException(_logger, message, ex);
}

[JsonSerializable(typeof(Dictionary<string, string>), TypeInfoPropertyName = "SecureSettings")]
internal sealed partial class SettingsSerializerContext : JsonSerializerContext
{
}
