/*
 * Key identifies a setting. The generic form adds a default value and the serializer that converts
 * T to and from a string.
 */
namespace _BRIVOLIA.Client.Util.Settings
{
    public interface ISettingDescriptor
    {
        string Key { get; }
    }

    public interface ISettingDescriptor<T> : ISettingDescriptor
    {
        T DefaultValue { get; }

        ISettingSerializer<T> Serializer { get; }
    }
}
