/*
 * Protobuf-net message that pairs a ChatPartyInfo (tag 1) with a ChatRecipient (tag 2). Either
 * reference is omitted from the wire when null and comes back null when absent.
 */
using ProtoBuf;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class NotificationChatTransferred : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        public ChatPartyInfo PartyInfo { get; set; }

        [ProtoMember(2)]
        public ChatRecipient TransferredBy { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
