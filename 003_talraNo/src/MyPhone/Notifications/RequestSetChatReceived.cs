/*
 * Reports a set of message ids as received, sent as repeated field 1.
 */
using ProtoBuf;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class RequestSetChatReceived : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Not initialised, so Items starts null and must be assigned before sending.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public int[] Items { get; set; }

    }

}
