/*
 * Has the same members as ISettingDescriptor<T> but doesn't derive from it, so only the Secure
 * methods accept it.
 */
using _BRIVOLIA.Client.Util.Settings;

namespace _talraNo.Data.Settings
{
    public interface IEncryptedSettingDescriptor<T> : ISettingDescriptor
    {
        T DefaultValue { get; }

        ISettingSerializer<T> Serializer { get; }
    }
}
