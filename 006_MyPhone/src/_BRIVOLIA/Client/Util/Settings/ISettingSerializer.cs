/*
 * Converts a setting value of type T to a string and back.
 */
namespace _BRIVOLIA.Client.Util.Settings
{
    public interface ISettingSerializer<T>
    {
        T Deserialize(string serialized);

        string Serialize(T value);
    }
}
