/*
 * Keeps per-profile string and enum settings in the app's local settings, with one container per
 * profile GUID, and exposes them as observables. Every save writes the value and then pushes the
 * setting's key into a shared subject. That makes each live Load of that key read the stored value
 * again. Secure variants wrap the string path with the protector, encrypting before Save and
 * decrypting after Load.
 */
using _BRIVOLIA.Client.Platform;
using System.Reactive.Subjects;

namespace _talraNo.Data.Settings;

using Windows.Storage;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Util;

internal class ProfileSettingsServiceImpl : IProfileSettingsService
{
    private readonly IProtector _protector;
    
    private readonly ApplicationDataContainer _settings = ApplicationData.Current.LocalSettings;

    /// <summary>
    /// Carries only the setting key and no profile, so a save re-triggers loads of that key for
    /// every profile, and DistinctUntilChanged hides results that did not change.
    /// </summary>
    private readonly Subject<string> _changedSetting = new();

    public ProfileSettingsServiceImpl(IProtector protector)
    {
        _protector = protector;
    }

    /// <summary>
    /// StartWith supplies the first read on subscribe, and every later save of the same key causes
    /// another read of the stored value.
    /// </summary>
    public IObservable<string> Load(string profileGuid, StringSettingDescriptor settingDescriptor) =>
        _changedSetting
            .Where(key => key == settingDescriptor.Key)
            .StartWith(settingDescriptor.Key)
            .SwitchMap(_ => LoadValue(profileGuid, settingDescriptor.Key, settingDescriptor.DefaultValue))
            .DistinctUntilChanged();

    /// <summary>
    /// Deletes the profile's whole container, removing all of its settings in one step.
    /// </summary>
    public void OnProfileRemoval(string profileGuid) =>
        _settings.DeleteContainer(profileGuid);

    public IObservable<Unit> Save(string profileGuid, StringSettingDescriptor settingDescriptor, string value) =>
        RxExtensions.SingleFromAction(() =>
        {
            // The value is written before the key is announced, so the reads it triggers see the
            // new value.
            GetContainer(profileGuid).Values[settingDescriptor.Key] = value;
            _changedSetting.OnNext(settingDescriptor.Key);
            return Unit.Default;
        });

    /// <summary>
    /// Enum values are stored in the descriptor's string form. The default is converted the same
    /// way, so a stored value and a default both go through ParseSettingValue.
    /// </summary>
    public IObservable<T> Load<T>(string profileGuid, EnumSettingDescriptor<T> descriptor) where T: Enum =>
        _changedSetting
            .Where(key => key == descriptor.Key)
            .StartWith(descriptor.Key)
            .SwitchMap(_ => LoadValue(profileGuid, descriptor.Key, descriptor.GetSettingValue(descriptor.DefaultValue))
                .Select(descriptor.ParseSettingValue))
            .DistinctUntilChanged();

    public IObservable<Unit> Save<T>(string profileGuid, EnumSettingDescriptor<T> descriptor, T value) where T : Enum =>
        RxExtensions.SingleFromAction(() =>
        {
            GetContainer(profileGuid).Values[descriptor.Key] = descriptor.GetSettingValue(value);
            _changedSetting.OnNext(descriptor.Key);
            return Unit.Default;
        });
    
    public IObservable<string> SecureLoad(string profileGuid, StringSettingDescriptor settingDescriptor) =>
        Load(profileGuid, settingDescriptor)
            .SwitchMap(encryptedText =>
                _protector.DecryptBase64Async(encryptedText)
                    .ToObservable()
                    .Catch((Exception e) => Save(profileGuid, settingDescriptor, string.Empty).Select(_ => string.Empty)))
            .DistinctUntilChanged();

    /// <summary>
    /// The encrypted Base64 text is stored through the plain Save, so plain and secure loads share
    /// one storage slot per key.
    /// </summary>
    public IObservable<Unit> SecureSave(string profileGuid, StringSettingDescriptor settingDescriptor, string value) =>
        _protector.EncryptBase64Async(value)
            .ToObservable()
            .SwitchMap(encryptedText => Save(profileGuid, settingDescriptor, encryptedText));

    /// <summary>
    /// Falls back to the default when the key is absent or holds a value that is not a string.
    /// </summary>
    private IObservable<string> LoadValue(string profileGuid, string settingKey, string defaultValue) =>
        RxExtensions.SingleFromAction(() =>
        {
            if (GetContainer(profileGuid).Values.TryGetValue(settingKey, out var o))
            {
                if (o is string s)
                {
                    return s;
                }
            }
            return defaultValue;
        });

    /// <summary>
    /// With the Always disposition an existing container is opened or a new one is created, so even
    /// a read creates an empty container for an unknown profile.
    /// </summary>
    private ApplicationDataContainer GetContainer(string profileGuid) =>
        _settings.CreateContainer(profileGuid, ApplicationDataCreateDisposition.Always);
}
