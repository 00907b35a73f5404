/*
 * Keeps settings per profile: each profile GUID gets its own storage from the provider, which is
 * opened and disposed around every single read or write. Load and SecureLoad return streams that
 * read the stored value once on subscription. They read it again whenever Save or SecureSave
 * pushes the same key through a shared subject, and they drop repeated equal values. The secure
 * variants encrypt the serialized text to Base64 through the protector before storing, and decrypt
 * it on read. Writes happen only when the returned observable is subscribed.
 */
namespace _talraNo.Data.Settings;

using _BRIVOLIA.Client.Platform;
using _BRIVOLIA.Client.Util.DebugTools;
using _BRIVOLIA.Client.Util.Reactive;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _BRIVOLIA.Client.Util.Settings;
using System.Reactive;

public sealed class ProfileSettingsService(ISettingsStorageProvider storageProvider,
    IProtector protector): IProfileSettingsService, IDisposable
{
    private readonly ISettingsStorageProvider _storageProvider = storageProvider;
    private readonly IProtector _protector = protector;
    /// <summary>
    /// Carries the key of every saved setting for all profiles; streams filter by key only, so a
    /// save in one profile makes same-key streams of other profiles re-read, and
    /// DistinctUntilChanged hides it when their value is unchanged.
    /// </summary>
    private readonly Subject<string> _changedSetting = new();
    private readonly ThreadChecker _threadChecker = new();

    public IObservable<T> Load<T>(string profileGuid, ISettingDescriptor<T> descriptor) {
        ArgumentException.ThrowIfNullOrEmpty(profileGuid);
        ArgumentNullException.ThrowIfNull(descriptor);

        // StartWith emits the key once so the current value is read at subscription; after that
        // each save of this key triggers a fresh read.
        return _changedSetting
            .Where(changedKey => changedKey == descriptor.Key)
            .StartWith(descriptor.Key)
            .Select(key => {
                string serializedValue = GetPreference<string>(profileGuid, key, string.Empty);

                // Empty covers both a missing key and a stored object that is not a string; either
                // yields the default.
                if (serializedValue.Length == 0)
                    return descriptor.DefaultValue;

                return descriptor.Serializer.Deserialize(serializedValue);
            })
            .DistinctUntilChanged();
    }

    public IObservable<Unit> Save<T>(string profileGuid, ISettingDescriptor<T> descriptor, T value) {
        ArgumentException.ThrowIfNullOrEmpty(profileGuid);
        ArgumentNullException.ThrowIfNull(descriptor);

        // Defer runs the write and the change notice per subscription: nothing is stored if the
        // result is never subscribed, and subscribing twice writes twice.
        return Observable.Defer<Unit>(() => {
            string serializedValue = descriptor.Serializer.Serialize(value);
            SetPreference(profileGuid, descriptor.Key, serializedValue);
            _changedSetting.OnNext(descriptor.Key);

            return Observables.Unit;
        });
    }

    public void RemoveProfileSettings(string profileGuid) {
        ArgumentException.ThrowIfNullOrEmpty(profileGuid);

        // Open load streams for this profile are not notified and keep their last emitted value.
        _storageProvider.RemoveStorage(profileGuid);
    }

    public IObservable<T> SecureLoad<T>(string profileGuid, IEncryptedSettingDescriptor<T> descriptor) {
        ArgumentException.ThrowIfNullOrEmpty(profileGuid);
        ArgumentNullException.ThrowIfNull(descriptor);

        // Switch drops a decrypt still in flight when a newer change arrives, so a slower older
        // read cannot emit after a newer one.
        return _changedSetting
            .Where(changedKey => changedKey == descriptor.Key)
            .StartWith(descriptor.Key)
            .Select(key => {
                string encrypted = GetPreference<string>(profileGuid, key, string.Empty);

                // Nothing stored yields the default without calling the protector.
                if (encrypted.Length == 0)
                    return Observable.Return(descriptor.DefaultValue);

                // If decrypting or deserializing throws, the Catch stores the encrypted default
                // and emits the default; that save pushes the key again, so the stream re-reads
                // the newly stored value.
                return Observable.FromAsync(async () => {
                    string serializedValue = await _protector.DecryptBase64Async(encrypted).ConfigureAwait(true);
                    return descriptor.Serializer.Deserialize(serializedValue);
                })
                .Catch<T, Exception>(_ => SecureSave(profileGuid, descriptor, descriptor.DefaultValue).Select(_ => descriptor.DefaultValue));
            })
            .Switch()
            .DistinctUntilChanged();
    }

    public IObservable<Unit> SecureSave<T>(string profileGuid, IEncryptedSettingDescriptor<T> descriptor, T value) {
        ArgumentException.ThrowIfNullOrEmpty(profileGuid);
        ArgumentNullException.ThrowIfNull(descriptor);

        // The key is announced only after the encrypted text is stored, so load streams that
        // re-read see the new value.
        return Observable.FromAsync(async () => {
            string serializedValue = descriptor.Serializer.Serialize(value);
            string encryptedString = await _protector.EncryptBase64Async(serializedValue).ConfigureAwait(true);
            SetPreference(profileGuid, descriptor.Key, encryptedString);
            _changedSetting.OnNext(descriptor.Key);

            return Unit.Default;
        });
    }

    public void Dispose() {
        _changedSetting.Dispose();
    }

    /// <summary>
    /// Returns the default when the key is absent or the stored object is not a T.
    /// </summary>
    private T GetPreference<T>(string profileGuid, string key, T defaultValue) {
        using ISettingStorage storage = _storageProvider.GetStorage(profileGuid);
        object? value = storage.Get(key);

        if (value is null)
            return defaultValue;

        if (value is T typedValue)
            return typedValue;

        return defaultValue;
    }

    private void SetPreference(string profileGuid, string key, string serializedValue) {
        using ISettingStorage storage = _storageProvider.GetStorage(profileGuid);
        storage.Set(key, serializedValue);
    }
}
