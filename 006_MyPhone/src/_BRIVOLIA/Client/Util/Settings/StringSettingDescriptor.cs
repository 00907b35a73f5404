/*
 * Pairs a setting key and default with a serializer that converts the typed value to and from the
 * string the settings store holds. Strings pass through unchanged, ints and floats use
 * invariant-culture formatting, and bools use their built-in text form. Each serializer is a
 * stateless shared instance reached through its Default field.
 */
using System.Globalization;

namespace _BRIVOLIA.Client.Util.Settings;

public record StringSettingDescriptor(string Key, string DefaultValue) : ISettingDescriptor<string>
{
    /// <inheritdoc />
    public ISettingSerializer<string> Serializer => StrSettingSerializer.Default;
}

public record BoolSettingDescriptor(string Key, bool DefaultValue) : ISettingDescriptor<bool>
{
    /// <inheritdoc />
    public ISettingSerializer<bool> Serializer => BoolSettingSerializer.Default;
}

public record IntSettingDescriptor(string Key, int DefaultValue) : ISettingDescriptor<int>
{
    /// <inheritdoc />
    public ISettingSerializer<int> Serializer => IntSettingSerializer.Default;
}

public record FloatSettingDescriptor(string Key, float DefaultValue) : ISettingDescriptor<float>
{
    /// <inheritdoc />
    public ISettingSerializer<float> Serializer => FloatSettingSerializer.Default;
}

internal sealed class StrSettingSerializer : ISettingSerializer<string>
{
    /// <inheritdoc />
    public string Deserialize(string serialized)
    {
        return serialized;
    }

    /// <inheritdoc />
    public string Serialize(string value)
    {
        return value;
    }

    public static readonly StrSettingSerializer Default = new();
}

internal sealed class IntSettingSerializer : ISettingSerializer<int>
{
    /// <inheritdoc />
    public int Deserialize(string serialized)
    {
        // Throws FormatException or OverflowException for text that is not a valid 32-bit integer.
        return int.Parse(serialized, CultureInfo.InvariantCulture.NumberFormat);
    }

    /// <inheritdoc />
    public string Serialize(int value)
    {
        return value.ToString(CultureInfo.InvariantCulture.NumberFormat);
    }

    public static readonly IntSettingSerializer Default = new();
}

internal sealed class FloatSettingSerializer : ISettingSerializer<float>
{
    /// <inheritdoc />
    public float Deserialize(string serialized)
    {
        // Invariant culture keeps stored text independent of the device locale, so 1.5 is written
        // and read as "1.5", never "1,5".
        return float.Parse(serialized, CultureInfo.InvariantCulture.NumberFormat);
    }

    /// <inheritdoc />
    public string Serialize(float value)
    {
        return value.ToString(CultureInfo.InvariantCulture.NumberFormat);
    }

    public static readonly FloatSettingSerializer Default = new();
}

internal sealed class BoolSettingSerializer : ISettingSerializer<bool>
{
    /// <inheritdoc />
    public bool Deserialize(string serialized)
    {
        // bool.Parse ignores case and surrounding whitespace, so the "True" or "False" written by
        // Serialize reads back; any other text throws FormatException.
        return bool.Parse(serialized);
    }

    /// <inheritdoc />
    public string Serialize(bool value)
    {
        return value.ToString();
    }

    public static readonly BoolSettingSerializer Default = new();
}
