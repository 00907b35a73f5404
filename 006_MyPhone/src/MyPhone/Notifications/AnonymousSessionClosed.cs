/*
 * Defines a protobuf-net message with a conversation id (tag 1) and a close reason (tag 2). Each
 * value sits in a nullable backing field: a null field means "not set", so protobuf-net skips it
 * when writing, and the public getter returns the type's default instead. Fields read from the
 * wire that this class does not know are kept in the extension data and written back out on
 * re-serialization.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class AnonymousSessionClosed : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        public int IdConversation
        {
            get => __pbn__IdConversation.GetValueOrDefault();
            set => __pbn__IdConversation = value;
        }

        /// <summary>
        /// Presence is tracked apart from the value. Assigning IdConversation = 0 still writes tag
        /// 1 with value 0. Only ResetIdConversation returns it to unset.
        /// </summary>
        public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
        public void ResetIdConversation() => __pbn__IdConversation = null;
        private int? __pbn__IdConversation;

        [ProtoMember(2)]
        [DefaultValue(ExternalChatCloseReason.ECCRLogoutByAnonymous)]
        public ExternalChatCloseReason CloseReason
        {
            get => __pbn__CloseReason.GetValueOrDefault();
            set => __pbn__CloseReason = value;
        }

        public bool ShouldSerializeCloseReason() => __pbn__CloseReason != null;
        public void ResetCloseReason() => __pbn__CloseReason = null;
        private ExternalChatCloseReason? __pbn__CloseReason;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
