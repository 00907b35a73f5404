/*
 * Declares a one-field protobuf-net contract carrying the id of the forwarded message. The
 * nullable backing field lets ShouldSerializeOriginalMsgId omit the id when it was never set, in
 * which case the getter returns 0. Undeclared wire fields go to the extension object.
 */
using ProtoBuf;

namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class ForwardInfo : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private int? __pbn__OriginalMsgId;
        [global::ProtoBuf.ProtoMember(1)]
        public int OriginalMsgId
        {
            get => __pbn__OriginalMsgId ?? default(int);
            set => __pbn__OriginalMsgId = value;
        }
        public bool ShouldSerializeOriginalMsgId() => __pbn__OriginalMsgId != null;
        public void ResetOriginalMsgId() => __pbn__OriginalMsgId = null;
    }
}
