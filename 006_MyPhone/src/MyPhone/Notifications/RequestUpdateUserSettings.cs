/*
 * Wraps a UserSettings object as tag 1 of a standalone protobuf message. A null Settings is simply
 * not written.
 */
using ProtoBuf;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class RequestUpdateUserSettings : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        public UserSettings Settings { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
