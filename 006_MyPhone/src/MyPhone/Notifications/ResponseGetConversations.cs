/*
 * Protobuf-net message holding a list of ChatPartyInfo under tag 1. The list is never null, and
 * decoded items are added to it.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class ResponseGetConversations : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        public List<ChatPartyInfo> Conversations { get; } = new List<ChatPartyInfo>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
