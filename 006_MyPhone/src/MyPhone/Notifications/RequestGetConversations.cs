/*
 * Protobuf-net message holding a list of string ids under tag 1. The list is created up front and
 * never null. Decoded entries are added to it.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class RequestGetConversations : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        public List<string> CnvGids { get; } = new List<string>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
