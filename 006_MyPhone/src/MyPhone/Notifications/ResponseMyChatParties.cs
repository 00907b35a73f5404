/*
 * Protobuf-net message with three getter-only lists: obsolete strings, ChatMessage entries and
 * ChatPartyInfo entries, under tags 1 to 3.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class ResponseMyChatParties : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        [Obsolete]
        public List<string> Items { get; } = new();

        /// <summary>
        /// The class does not link LastMessages to Participants. Nothing here requires the two
        /// lists to match in length or order.
        /// </summary>
        [ProtoMember(2)]
        public List<ChatMessage> LastMessages { get; } = new List<ChatMessage>();

        [ProtoMember(3)]
        public List<ChatPartyInfo> Participants { get; } = new List<ChatPartyInfo>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
