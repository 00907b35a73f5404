/*
 * Identity serializer for string settings: text is stored and read back unchanged.
 */
using _BRIVOLIA.Client.Util.Settings;

namespace _talraNo.Data.Settings;

internal sealed class StrSettingSerializer : ISettingSerializer<string>
{
    public static readonly StrSettingSerializer Default = new();

    public string Deserialize(string serialized)
    {
        return serialized;
    }

    public string Serialize(string value)
    {
        return value;
    }
}
