namespace _talraNo.Data.Settings;

/// <summary>
/// Just a marker interface to collect all setting descriptors'.
/// </summary>
public interface ISettingDescriptor
{
    string Key { get; }
}

/// <summary>
/// Setting descriptor to represent setting Key and Default value (Type).
/// Should be used in <see cref="ISettingsService"/> and <see cref="IProfileSettingsService"/> for get/save setting operations.
/// </summary>
/// <typeparam name="T"></typeparam>
public interface ISettingDescriptor<out T> : ISettingDescriptor
{
    /// <summary>
    /// T is covariant, so a descriptor of a derived type can be used as a descriptor of its base
    /// type.
    /// </summary>
    T DefaultValue { get; }
}
