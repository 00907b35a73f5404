/*
 * Reads and writes settings in the single common storage, which the service opens once in the
 * constructor and owns until disposal. Get streams read the value on subscription and again
 * whenever Save or RestoreDefault emits the same key through the change subject, and they drop
 * repeated equal values. Writes, resets and HasValue checks run only when the returned observable
 * is subscribed.
 */
namespace _talraNo.Data.Settings;

using _BRIVOLIA.Client.Platform;
using _BRIVOLIA.Client.Util.DebugTools;
using _BRIVOLIA.Client.Util.Reactive;
using _BRIVOLIA.Client.Util.Settings;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;

/// <summary>
/// Service that reads and writes settings in the common settings storage.
/// </summary>
public class SettingsService: ISettingsService, IDisposable
{
    private readonly Subject<string> _changeSubj = new();
    private readonly ISettingStorage _settingsStorage;
    private readonly ThreadChecker _threadChecker;
    private int _disposed = 0;

    public SettingsService(ISettingsStorageProvider settingsStorageProvider) {
        ArgumentNullException.ThrowIfNull(settingsStorageProvider);

        _threadChecker = new ThreadChecker();
        _settingsStorage = settingsStorageProvider.GetCommonStorage();
    }

    /// <inheritdoc />
    public IObservable<T> Get<T>(ISettingDescriptor<T> descriptor) {
        ArgumentNullException.ThrowIfNull(descriptor);

        return _changeSubj
            .Where(changedKey => changedKey == descriptor.Key)
            .StartWith(descriptor.Key)
            .Select(key => {
                // The raw object is turned into text first, so the descriptor's serializer always
                // receives a string.
                string serializedValue = GetPreference(key, string.Empty);

                // Empty means missing, an empty stored string, or a stored type GetPreference does
                // not convert; all give the default.
                if (string.IsNullOrEmpty(serializedValue))
                    return descriptor.DefaultValue;

                return descriptor.Serializer.Deserialize(serializedValue);
            })
            .DistinctUntilChanged();
    }

    /// <inheritdoc />
    public IObservable<Unit> Save<T>(ISettingDescriptor<T> descriptor, T value) {
        ArgumentNullException.ThrowIfNull(descriptor);

        return Observable.Defer<Unit>(() => {
            string serializedValue = descriptor.Serializer.Serialize(value);
            SetPreference(descriptor.Key, serializedValue);
            _changeSubj.OnNext(descriptor.Key);

            return Observables.Unit;
        });
    }

    /// <inheritdoc />
    public IObservable<Unit> RestoreDefault(ISettingDescriptor descriptor) {
        ArgumentNullException.ThrowIfNull(descriptor);

        return Observable.Defer<Unit>(() => {
            // Setting null clears the value, so Get falls back to the default. The change is pushed
            // to the subject so open Get streams pick up the default.
            _settingsStorage.Set(descriptor.Key, null);
            _changeSubj.OnNext(descriptor.Key);

            return Observables.Unit;
        });
    }

    /// <inheritdoc />
    public IObservable<bool> HasValue(ISettingDescriptor descriptor) {
        ArgumentNullException.ThrowIfNull(descriptor);

        // Checks the raw stored object, so a stored empty string counts as a value here even
        // though Get would return the default for it.
        return Observable.Defer<bool>(() => {
            object? value = _settingsStorage.Get(descriptor.Key);

            return (value is null) ? Observables.False : Observables.True;
        });
    }

    public void Dispose() {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing) {
        // Only the disposing path releases the storage and the subject.
        if (disposing is false)
            return;

        // The swap from 0 to 1 lets the release run once even if Dispose is called repeatedly or
        // from several threads.
        if (Interlocked.CompareExchange(ref _disposed, 1, 0) == 1)
            return;

        _settingsStorage.Dispose();
        _changeSubj.Dispose();
    }

    private string GetPreference(string key, string defaultValue) {
        object? value = _settingsStorage.Get(key);

        // Non-string int, float or bool values are converted to text through the matching
        // serializer, for example a stored 3 becomes the int serializer's text for 3; any other
        // type falls back to the default.
        return value switch {
            null => defaultValue,
            string s => s,
            int i => IntSettingSerializer.Default.Serialize(i),
            float f => FloatSettingSerializer.Default.Serialize(f),
            bool b => BoolSettingSerializer.Default.Serialize(b),
            _ => defaultValue
        };
    }

    private void SetPreference<T>(string key, T value) {
        // Save always passes the serialized string, so the storage holds text for values written
        // here.
        _settingsStorage.Set(key, value);
    }
}
