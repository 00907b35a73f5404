namespace _talraNo.Data.Settings;

/// <summary>
/// Represents service to save and load settings persisted in underlying <see cref="ISettingStorage"/>.
/// Provides some Default values (for ex. Login Screen) for some settings.
/// </summary>
public interface ISettingsService
{
    IObservable<T> Get<T>(EnumSettingDescriptor<T> descriptor) where T : Enum;

    IObservable<Unit> Save<T>(EnumSettingDescriptor<T> descriptor, T value) where T : Enum;

    IObservable<string> Get(StringSettingDescriptor descriptor);

    IObservable<Unit> Save(StringSettingDescriptor descriptor, string value);

    IObservable<bool> Get(BoolSettingDescriptor descriptor);

    IObservable<Unit> Save(BoolSettingDescriptor descriptor, bool value);

    IObservable<int> Get(IntSettingDescriptor descriptor);

    IObservable<Unit> Save(IntSettingDescriptor descriptor, int value);

    /// <summary>
    /// Generic path for value types that the enum, string, bool and int overloads do not cover.
    /// </summary>
    IObservable<T> Get<T>(SerializedSettingDescriptor<T> descriptor);

    IObservable<Unit> Save<T>(SerializedSettingDescriptor<T> descriptor, T value);

    /// <summary>
    /// Takes the non-generic ISettingDescriptor, so a descriptor of any kind can be reset through
    /// this one member.
    /// </summary>
    IObservable<Unit> RestoreDefault(ISettingDescriptor descriptor);
}
