/*
 * Protobuf-net message wrapping a ChatPartyInfo (tag 1) and a flag (tag 2). The wrapped message is
 * null when absent. The flag reads false when absent.
 */
using ProtoBuf;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class ResponseConversationInfo : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        public ChatPartyInfo Conversation { get; set; }

        [ProtoMember(2)]
        public bool IsNew
        {
            // ShouldSerializeIsNew below separates an explicit false from a missing tag 2.
            get => __pbn__IsNew.GetValueOrDefault();
            set => __pbn__IsNew = value;
        }

        public bool ShouldSerializeIsNew() => __pbn__IsNew != null;
        public void ResetIsNew() => __pbn__IsNew = null;
        private bool? __pbn__IsNew;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
