/*
 * Describes an integer setting by its storage key and default value.
 */
namespace _talraNo.Data.Settings;

public record IntSettingDescriptor(string Key, int DefaultValue) : ISettingDescriptor<int>;
