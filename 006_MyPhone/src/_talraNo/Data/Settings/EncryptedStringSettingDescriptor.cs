/*
 * Describes an encrypted string setting by key and default, serialized through the shared string
 * serializer.
 */
namespace _talraNo.Data.Settings;

using _BRIVOLIA.Client.Util.Settings;

public record EncryptedStringSettingDescriptor(string Key, string DefaultValue) :
    IEncryptedSettingDescriptor<string>
{
    public ISettingSerializer<string> Serializer => StrSettingSerializer.Default;
}
