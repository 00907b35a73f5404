/*
 * Protobuf-net message listing conversations to act on. The obsolete string list sits at tag 1 and
 * the int id array at tag 2.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class RequestDeleteChat : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        [Obsolete]
        public List<string> Items { get; } = new();

        /// <summary>
        /// A settable array with no presence flag. A null array writes no tag 2.
        /// </summary>
        [ProtoMember(2)]
        public int[] ConversationIds { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
