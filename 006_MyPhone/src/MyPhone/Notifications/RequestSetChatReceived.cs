/*
 * Protobuf-net message carrying an int array under tag 1. A null array writes nothing for that
 * tag.
 */
using ProtoBuf;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class RequestSetChatReceived : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        public int[] Items { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
