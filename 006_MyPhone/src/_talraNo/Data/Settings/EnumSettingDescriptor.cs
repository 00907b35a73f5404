/*
 * Describes an enum setting whose stored form is a caller-supplied label for each value, looked up
 * in PossibleValues, rather than the enum's name or number. The first matching entry wins when
 * labels or values repeat. Reading text that matches no label yields DefaultValue. Writing a value
 * with no entry throws ArgumentOutOfRangeException, because the failed lookup gives a null label.
 */
using System.Collections.Immutable;
using _BRIVOLIA.Client.Util;
using _BRIVOLIA.Client.Util.Settings;

namespace _talraNo.Data.Settings;

public class EnumSettingDescriptor<T> : ISettingDescriptor<T>
    where T : struct, Enum
{
    public EnumSettingDescriptor(
        string key,
        T defaultValue,
        ImmutableList<KeyValuePair<T, string>> possibleValues)
    {
        Key = key;
        DefaultValue = defaultValue;
        PossibleValues = possibleValues;
        // Passing this lets the serializer read PossibleValues and DefaultValue from the
        // descriptor on each call.
        Serializer = new EnumSettingSerializer(this);
    }

    public string Key { get; }
    public T DefaultValue { get; }
    public ImmutableList<KeyValuePair<T, string>> PossibleValues { get; }
    public ISettingSerializer<T> Serializer { get; }

    /// <inheritdoc />
    private sealed class EnumSettingSerializer : ISettingSerializer<T>
    {
        private readonly EnumSettingDescriptor<T> _descriptor;
        /// <summary>
        /// Fallback pair returned by Deserialize when no label matches, so its Key (DefaultValue)
        /// becomes the result; its empty label is not read.
        /// </summary>
        public readonly KeyValuePair<T, string> Default;

        public EnumSettingSerializer(EnumSettingDescriptor<T> descriptor)
        {
            _descriptor = descriptor;
            Default = new KeyValuePair<T, string>(
                _descriptor.DefaultValue,
                string.Empty);
        }

        /// <inheritdoc />
        public T Deserialize(string serialized) =>
            _descriptor.PossibleValues
                .FirstOrDefault(kv => kv.Value == serialized, Default)
                .Key;

        /// <inheritdoc />
        public string Serialize(T enumValue) =>
            _descriptor.PossibleValues
                .FirstOrDefault(kv => kv.Key.Equals(enumValue))
                .Value ??
            throw new ArgumentOutOfRangeException(nameof(enumValue), enumValue, "Unknown EnumSettingDescriptor value");
    }
}
