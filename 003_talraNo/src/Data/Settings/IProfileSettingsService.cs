namespace _talraNo.Data.Settings;

/// <summary>
/// Represents service for profile-specific settings.
/// Provides possibility to load and save settings by <see cref="ISettingDescriptor"/>.
/// Connected to <see cref="ISettingsService"/> via Profile guid.
/// </summary>
public interface IProfileSettingsService
{
    IObservable<string> Load(string profileGuid, StringSettingDescriptor settingDescriptor);

    IObservable<Unit> Save(string profileGuid, StringSettingDescriptor settingDescriptor, string value);

    IObservable<T> Load<T>(string profileGuid, EnumSettingDescriptor<T> descriptor) where T : Enum;

    IObservable<Unit> Save<T>(string profileGuid, EnumSettingDescriptor<T> descriptor, T value) where T : Enum;

    /// <summary>
    /// Secure variants exist only for string settings, not for enum settings.
    /// </summary>
    IObservable<string> SecureLoad(string profileGuid, StringSettingDescriptor settingDescriptor);

    IObservable<Unit> SecureSave(string profileGuid, StringSettingDescriptor settingDescriptor, string value);

    /// <summary>
    /// Synchronous, unlike the other members, and takes only the profile guid.
    /// </summary>
    void OnProfileRemoval(string profileGuid);
}
