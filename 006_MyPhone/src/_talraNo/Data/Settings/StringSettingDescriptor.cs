/*
 * Four record descriptors pair a storage key and a default value with their type's shared
 * serializer, which SettingsServiceImpl uses to turn values into stored text and back.
 */
using _BRIVOLIA.Client.Util.Settings;

namespace _talraNo.Data.Settings;

public record StringSettingDescriptor(string Key, string DefaultValue) : ISettingDescriptor<string>
{
    /// <summary>
    /// Expression-bodied, so Serializer is not a record field and takes no part in equality, which
    /// compares only Key and DefaultValue.
    /// </summary>
    public ISettingSerializer<string> Serializer => StrSettingSerializer.Default;
}

public record BoolSettingDescriptor(string Key, bool DefaultValue) : ISettingDescriptor<bool>
{
    public ISettingSerializer<bool> Serializer => BoolSettingSerializer.Default;
}

public record IntSettingDescriptor(string Key, int DefaultValue) : ISettingDescriptor<int>
{
    public ISettingSerializer<int> Serializer => IntSettingSerializer.Default;
}

public record FloatSettingDescriptor(string Key, float DefaultValue) : ISettingDescriptor<float>
{
    public ISettingSerializer<float> Serializer => FloatSettingSerializer.Default;
}
