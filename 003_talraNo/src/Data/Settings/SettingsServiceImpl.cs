/*
 * Stores settings through an ISettingStorage and exposes each read as an observable that emits the
 * current value and then again after each save of that key through this instance. Every typed and
 * descriptor overload funnels into one private Get and one private Set. Set writes to storage and
 * then pushes the key into a shared subject; each Get stream filters that subject by its key and
 * re-reads storage. Enum and serialized descriptors are converted to and from strings here, so
 * storage receives their string forms.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Util;
using _talraNo.Platform;

namespace _talraNo.Data.Settings;

public class SettingsServiceImpl(ISettingStorage settingsStorage) : ISettingsService
{
    private ISettingStorage _settingStorage = settingsStorage;
    /// <summary>
    /// Carries the key of each completed save; writes to storage made by other code bypass it, so
    /// open Get streams do not see those.
    /// </summary>
    private readonly Subject<string> _changeSubj = new();


    public IObservable<string> Get(string key, string defaultValue)
    {
        return Get(key, defaultValue, GetPreference);
    }

    public IObservable<int> Get(string key, int defaultValue)
    {
        return Get(key, defaultValue, GetPreference);
    }

    public IObservable<bool> Get(string key, bool defaultValue)
    {
        return Get(key, defaultValue, GetPreference);
    }

    public IObservable<Unit> Save(string key, string value)
    {
        return Set(key, value, SetPreference);
    }

    public IObservable<Unit> Save(string key, bool value)
    {
        return Set(key, value, SetPreference);
    }

    public IObservable<Unit> Save(string key, int value)
    {
        return Set(key, value, SetPreference);
    }

    private IObservable<Unit> Set<T>(string key, T value, Action<string, T> saver)
    {
        return RxExtensions.SingleFromAction(() =>
        {
            // Storage is written before the key is published, so a subscriber reacting to the
            // notification re-reads the new value.
            saver(key, value);
            _changeSubj.OnNext(key);
            return Unit.Default;
        });
    }

    private IObservable<T> Get<T>(string key, T defaultValue, Func<string, T, T> getter)
    {
        // StartWith makes a subscription read storage immediately; later reads come only from
        // saves of this key, and DistinctUntilChanged drops a re-read equal to the last one, e.g.
        // saving true over a stored true produces no second emission.
        return _changeSubj
            .Where(changedKey => changedKey == key)
            .StartWith(key)
            .Select(a => getter(a, defaultValue))
            .DistinctUntilChanged();
    }

    public IObservable<string> Get(StringSettingDescriptor descriptor)
    {
        return Get(descriptor.Key, descriptor.DefaultValue);
    }

    public IObservable<Unit> Save(StringSettingDescriptor descriptor, string value)
    {
        return Save(descriptor.Key, value);
    }

    public IObservable<bool> Get(BoolSettingDescriptor descriptor)
    {
        return Get(descriptor.Key, descriptor.DefaultValue);
    }

    public IObservable<Unit> Save(BoolSettingDescriptor descriptor, bool value)
    {
        return Save(descriptor.Key, value);
    }

    public IObservable<int> Get(IntSettingDescriptor descriptor)
    {
        return Get(descriptor.Key, descriptor.DefaultValue);
    }

    public IObservable<Unit> Save(IntSettingDescriptor descriptor, int value)
    {
        return Save(descriptor.Key, value);
    }

    public IObservable<Unit> Save<T>(EnumSettingDescriptor<T> descriptor, T value) where T : Enum
    {
        return Save(descriptor.Key, descriptor.GetSettingValue(value));
    }

    public IObservable<T> Get<T>(EnumSettingDescriptor<T> descriptor) where T : Enum
    {
        var defaultValue = descriptor.GetSettingValue(descriptor.DefaultValue);
        // Distinctness applies to the stored string before ParseSettingValue, so the default is
        // first converted into that string form.
        return Get(descriptor.Key, defaultValue)
            .Select(descriptor.ParseSettingValue);
    }

    public IObservable<T> Get<T>(SerializedSettingDescriptor<T> descriptor)
    {
        var defaultValue = descriptor.Serialize(descriptor.DefaultValue);
        return Get(descriptor.Key, defaultValue)
            .Select(descriptor.DeSerialize);
    }

    public IObservable<Unit> Save<T>(SerializedSettingDescriptor<T> descriptor, T value)
    {
        return Save(descriptor.Key, descriptor.Serialize(value));
    }

    /// <summary>
    /// Only bool, string, int and enum descriptors are handled; serialized descriptors reach the
    /// throwing branch.
    /// </summary>
    public IObservable<Unit> RestoreDefault(ISettingDescriptor descriptor)
    {
        return descriptor switch
        {
            BoolSettingDescriptor setting => Save(setting, setting.DefaultValue),
            StringSettingDescriptor setting => Save(setting, setting.DefaultValue),
            IntSettingDescriptor setting => Save(setting, setting.DefaultValue),
            IEnumSettingDescriptor setting => Save(descriptor.Key, setting.GetDefaultSettingValue()),
            _ => throw new ArgumentException($"Unknown setting descriptor type [{descriptor.Key}]")
        };
    }

    private T GetPreference<T>(string key, T defaultValue)
    {
        // A stored value of another type falls back to defaultValue exactly like a missing one:
        // for example, a string "1" read through the int overload fails the type test and returns
        // the default.
        var val = _settingStorage.Get(key);
        if (val == null)
        {
            return defaultValue;
        }

        if (val is T value)
        {
            return value;
        }

        return defaultValue;
    }

    private void SetPreference<T>(string key, T value)
    {
        _settingStorage.Set(key, value);
    }
}
