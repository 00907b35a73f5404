/*
 * Converts float settings to and from text with the invariant culture, so stored values read back
 * the same whatever the device locale.
 */
using System.Globalization;

using _BRIVOLIA.Client.Util.Settings;

namespace _talraNo.Data.Settings;

internal sealed class FloatSettingSerializer : ISettingSerializer<float>
{
    public static readonly FloatSettingSerializer Default = new();

    public float Deserialize(string serialized)
    {
        // The invariant format uses '.' as decimal separator, so "2.5" reads back as 2.5.
        return float.Parse(serialized, CultureInfo.InvariantCulture.NumberFormat);
    }

    public string Serialize(float value)
    {
        return value.ToString(CultureInfo.InvariantCulture.NumberFormat);
    }
}
