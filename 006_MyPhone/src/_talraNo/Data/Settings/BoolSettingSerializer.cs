/*
 * Converts bool settings to and from text using bool.Parse and ToString, through one shared
 * Default instance.
 */
using _BRIVOLIA.Client.Util.Settings;

namespace _talraNo.Data.Settings;

internal sealed class BoolSettingSerializer : ISettingSerializer<bool>
{
    public static readonly BoolSettingSerializer Default = new();

    /// <summary>
    /// bool.Parse throws FormatException for any text other than a true or false spelling.
    /// </summary>
    public bool Deserialize(string serialized)
    {
        return bool.Parse(serialized);
    }

    public string Serialize(bool value)
    {
        return value.ToString();
    }
}
