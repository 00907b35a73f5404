/*
 * Protobuf-net message with a conversation id, a handled flag and a close reason, under tags 1 to
 * 3. Each value keeps its own nullable backing field. Any subset can be present on the wire, and
 * absent ones read as 0 or false.
 */
using ProtoBuf;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class RequestCloseConversation : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        public int IdConversation
        {
            get => __pbn__IdConversation.GetValueOrDefault();
            set => __pbn__IdConversation = value;
        }

        public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
        public void ResetIdConversation() => __pbn__IdConversation = null;
        private int? __pbn__IdConversation;

        [ProtoMember(2)]
        public bool IsHandled
        {
            // Reading false is ambiguous: either the sender set false, or tag 2 was absent.
            // ShouldSerializeIsHandled separates the two.
            get => __pbn__IsHandled.GetValueOrDefault();
            set => __pbn__IsHandled = value;
        }

        public bool ShouldSerializeIsHandled() => __pbn__IsHandled != null;
        public void ResetIsHandled() => __pbn__IsHandled = null;
        private bool? __pbn__IsHandled;

        /// <summary>
        /// Unlike the other close-reason members, this one is a plain int, not
        /// ExternalChatCloseReason. The value is carried as a raw number, and the class applies no
        /// range check or enum mapping.
        /// </summary>
        [ProtoMember(3)]
        public int CloseReason
        {
            get => __pbn__CloseReason.GetValueOrDefault();
            set => __pbn__CloseReason = value;
        }

        public bool ShouldSerializeCloseReason() => __pbn__CloseReason != null;
        public void ResetCloseReason() => __pbn__CloseReason = null;
        private int? __pbn__CloseReason;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
