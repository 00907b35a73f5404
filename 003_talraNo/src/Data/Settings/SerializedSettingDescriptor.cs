/*
 * A setting descriptor that stores values as JSON text and falls back to fixed results instead of
 * throwing.
 */
using System.Text.Json;

namespace _talraNo.Data.Settings
{
    public record SerializedSettingDescriptor<T>(string Key, T DefaultValue) : ISettingDescriptor<T>
    {
        public string Serialize(T value)
        {
            try
            {
                return JsonSerializer.Serialize(value);
            }
            catch
            {
                // Any serializer exception yields an empty string rather than propagating to the
                // caller.
                return string.Empty;
            }
        }

        public T DeSerialize(string value)
        {
            T? result;
            try
            {
                result = JsonSerializer.Deserialize<T>(value);
                // A JSON null and a failed parse both return DefaultValue.
                return result ?? DefaultValue;
            }
            catch
            {
                return DefaultValue;
            }
        }
    }
}
