/*
 * Declares a one-field protobuf-net request whose Type is a DnType. When Type was never set, the
 * getter returns DnType.None and ShouldSerializeType keeps field 1 off the wire, whereas an
 * explicit None is written.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class RequestGetExtensions : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private global::MyPhone.Notifications.DnType? __pbn__Type;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue(global::MyPhone.Notifications.DnType.None)]
        public global::MyPhone.Notifications.DnType Type
        {
            get => __pbn__Type ?? global::MyPhone.Notifications.DnType.None;
            set => __pbn__Type = value;
        }
        public bool ShouldSerializeType() => __pbn__Type != null;
        public void ResetType() => __pbn__Type = null;
    }
}
