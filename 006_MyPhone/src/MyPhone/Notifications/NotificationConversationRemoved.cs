/*
 * Protobuf-net message carrying a conversation id (tag 1) and an optional ChatRecipient (tag 2).
 * The id uses a nullable backing field to record whether it was set. The recipient is written only
 * when non-null.
 */
using ProtoBuf;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class NotificationConversationRemoved : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        public int IdConversation
        {
            // An absent id reads as 0. Callers that must tell "no id" apart from id 0 should check
            // ShouldSerializeIdConversation.
            get => __pbn__IdConversation.GetValueOrDefault();
            set => __pbn__IdConversation = value;
        }

        public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
        public void ResetIdConversation() => __pbn__IdConversation = null;
        private int? __pbn__IdConversation;

        [ProtoMember(2)]
        public ChatRecipient TakenBy { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
