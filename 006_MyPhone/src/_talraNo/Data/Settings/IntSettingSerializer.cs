/*
 * Converts int settings to and from text with the invariant culture, so stored numbers do not
 * depend on device locale formatting.
 */
using System.Globalization;

using _BRIVOLIA.Client.Util.Settings;

namespace _talraNo.Data.Settings;

internal sealed class IntSettingSerializer : ISettingSerializer<int>
{
    public static readonly IntSettingSerializer Default = new();

    public int Deserialize(string serialized)
    {
        // Throws FormatException for non-numeric text and OverflowException for numbers outside
        // the int range.
        return int.Parse(serialized, CultureInfo.InvariantCulture.NumberFormat);
    }

    public string Serialize(int value)
    {
        return value.ToString(CultureInfo.InvariantCulture.NumberFormat);
    }
}
