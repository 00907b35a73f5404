/*
 * Returns a list of chat messages as repeated field 1.
 */
using ProtoBuf;
using System.Collections.Generic;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class ResponseMyMessages : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Get-only and initialised empty, so reading appends into it and the list is never null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public List<ChatMessage> Messages { get; } = new List<ChatMessage>();

    }

}
