/*
 * Reactive settings store over ISettingStorage. Save writes the serialized text and then pushes
 * the key through a shared subject; RestoreDefault clears the stored value and pushes the key the
 * same way. Get filters that subject by key and re-reads storage each time the key is pushed.
 * GetPreference turns whatever storage returns into text for the descriptor's serializer. Save,
 * RestoreDefault and HasValue are deferred, so storage is touched only when the returned
 * observable is subscribed, and again on every new subscription.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _BRIVOLIA.Client.Util.DebugTools;
using _BRIVOLIA.Client.Util.Reactive;
using _BRIVOLIA.Client.Platform;
using _BRIVOLIA.Client.Util.Settings;

namespace _talraNo.Data.Settings;

public class SettingsServiceImpl : ISettingsService
{
    /// <summary>
    /// Carries the key of each setting that was just written or reset; Get subscriptions filter it
    /// to their own key.
    /// </summary>
    private readonly Subject<string> _changeSubj = new();
    private readonly ISettingStorage _settingsStorage;
    private readonly ThreadChecker _threadChecker;

    public SettingsServiceImpl(ISettingStorage settingsStorage)
    {
        _threadChecker = new ThreadChecker();
        _settingsStorage = settingsStorage;
    }

    /// <inheritdoc />
    public IObservable<T> Get<T>(ISettingDescriptor<T> descriptor)
    {
        ArgumentNullException.ThrowIfNull(descriptor);

        // Emits the current value once on subscribe, then again each time Save or RestoreDefault runs for this key.
        return _changeSubj
            .Where(changedKey => changedKey == descriptor.Key)
            .StartWith(descriptor.Key)
            .Select(key =>
            {
                var setting = GetPreference(key, string.Empty);
                // Empty text covers a missing key, a reset key and an unsupported stored type, so
                // a StringSettingDescriptor saved as "" also reads back as its DefaultValue.
                if (setting.Length == 0) return descriptor.DefaultValue;
                return descriptor.Serializer.Deserialize(setting);
            })
            .DistinctUntilChanged();
    }

    /// <inheritdoc />
    public IObservable<Unit> Save<T>(ISettingDescriptor<T> descriptor, T value)
    {
        ArgumentNullException.ThrowIfNull(descriptor);

        // Without a subscription nothing is serialized or written.
        return Observable.Defer(() =>
        {
            var serialized = descriptor.Serializer.Serialize(value);
            SetPreference(descriptor.Key, serialized);
            // Pushed only after the write, so Get subscribers re-read the new value rather than
            // the old one.
            _changeSubj.OnNext(descriptor.Key);
            return Observables.Unit;
        });
    }

    public IObservable<Unit> RestoreDefault(ISettingDescriptor descriptor)
    {
        ArgumentNullException.ThrowIfNull(descriptor);

        return Observable.Defer(() =>
        {
            // Subscribers from Get are notified, so they read the default.
            _settingsStorage.Set(descriptor.Key, null);
            _changeSubj.OnNext(descriptor.Key);
            return Observables.Unit;
        });
    }

    public IObservable<bool> HasValue(ISettingDescriptor descriptor)
    {
        ArgumentNullException.ThrowIfNull(descriptor);

        return Observable.Defer(() =>
        {
            // Any non-null stored value counts, including an empty string that Get would replace
            // with the default.
            var setting = _settingsStorage.Get(descriptor.Key);
            return setting == null ? Observables.False : Observables.True;
        });
    }

    /// <summary>
    /// Normalizes a raw stored value to text: a stored int 5 becomes "5", a float 2.5f becomes
    /// "2.5", and any other type falls back to defaultValue.
    /// </summary>
    private string GetPreference(string key, string defaultValue)
    {
        var o = _settingsStorage.Get(key);
        if (o == null) return defaultValue;

        if (o is string str) return str;

        if (o is int integer) return IntSettingSerializer.Default.Serialize(integer);

        if (o is float floater) return FloatSettingSerializer.Default.Serialize(floater);

        if (o is bool boolean) return BoolSettingSerializer.Default.Serialize(boolean);

        return defaultValue;
    }

    private void SetPreference<T>(string key, T value)
    {
        // The null-forgiving operator only silences the nullable warning; value is passed
        // unchanged.
        _settingsStorage.Set(key, value!);
    }
}
