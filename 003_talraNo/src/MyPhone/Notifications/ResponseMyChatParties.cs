/*
 * Returns chat parties as a list of last messages and a list of participant details, alongside an
 * obsolete list of strings.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class ResponseMyChatParties : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// All three lists are get-only and start empty. Reading adds entries to them, and an empty
        /// list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ObsoleteAttribute()]
        public List<string> Items { get; } = new List<string>();

        [global::ProtoBuf.ProtoMember(2)]
        public List<ChatMessage> LastMessages { get; } = new List<ChatMessage>();

        [global::ProtoBuf.ProtoMember(3)]
        public List<ChatPartyInfo> Participants { get; } = new List<ChatPartyInfo>();

    }

}
