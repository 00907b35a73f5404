namespace _talraNo.Data.Settings;

using _BRIVOLIA.Client.Util.Settings;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

/// <summary>
/// Represents a descriptor for a setting that is serialized and deserialized as JSON using a specific serialization
/// context. The descriptor acts as its own serializer.
/// </summary>
/// <typeparam name="T">The type of setting value.</typeparam>
/// <param name="Key">The key for the setting.</param>
/// <param name="DefaultValue">Default value of the setting.</param>
/// <param name="SerializationContext">Serialization context.</param>
public record SerializedSettingDescriptor<T>(string Key, T DefaultValue, JsonTypeInfo<T> SerializationContext) :
    ISettingDescriptor<T>, ISettingSerializer<T>
{
    /// <inheritdoc />
    public ISettingSerializer<T> Serializer => this;

    /// <inheritdoc />
    public string Serialize(T value)
    {
        // A serialization failure yields an empty string, which loaders read back as "not set", so
        // the default is used.
        try
        {
            return JsonSerializer.Serialize(value, SerializationContext);
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <inheritdoc />
    public T Deserialize(string serialized)
    {
        try
        {
            T? result = JsonSerializer.Deserialize(serialized, SerializationContext);
            // A JSON null or a parse failure both fall back to DefaultValue, so Deserialize never
            // throws.
            return result ?? DefaultValue;
        }
        catch
        {
            return DefaultValue;
        }
    }
}
