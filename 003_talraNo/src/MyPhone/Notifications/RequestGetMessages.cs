/*
 * Asks for specific messages by numeric id, sent as repeated field 1.
 */
using ProtoBuf;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class RequestGetMessages : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Not initialised, so Ids is null until assigned or filled on read, and callers must
        /// handle null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public int[] Ids { get; set; }

    }

}
