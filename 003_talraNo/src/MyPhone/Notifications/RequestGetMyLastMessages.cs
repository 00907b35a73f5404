/*
 * Asks for a page of recent messages. Count limits how many come back, StartFromId gives the id to
 * page from, and IdConversation selects the conversation. Each field is optional: an unset one
 * reads 0 and is left off the wire, so the receiver sees it as absent rather than as an explicit
 * 0.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class RequestGetMyLastMessages : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Marked obsolete, but it is still written as tag 1 whenever it has been assigned,
        /// including to "".
        /// </summary>
        private string __pbn__Party;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute()]
        public string Party
        {
            get => __pbn__Party ?? "";
            set => __pbn__Party = value;
        }
        public bool ShouldSerializeParty() => __pbn__Party != null;
        public void ResetParty() => __pbn__Party = null;

        private int? __pbn__Count;
        [global::ProtoBuf.ProtoMember(2)]
        public int Count
        {
            get => __pbn__Count ?? default;
            set => __pbn__Count = value;
        }
        public bool ShouldSerializeCount() => __pbn__Count != null;
        public void ResetCount() => __pbn__Count = null;

        /// <summary>
        /// Unset and an explicit 0 both read 0. ShouldSerializeStartFromId is the only way to tell
        /// them apart.
        /// </summary>
        private int? __pbn__StartFromId;
        [global::ProtoBuf.ProtoMember(3)]
        public int StartFromId
        {
            get => __pbn__StartFromId ?? default;
            set => __pbn__StartFromId = value;
        }
        public bool ShouldSerializeStartFromId() => __pbn__StartFromId != null;
        public void ResetStartFromId() => __pbn__StartFromId = null;

        private int? __pbn__IdConversation;
        [global::ProtoBuf.ProtoMember(4)]
        public int IdConversation
        {
            get => __pbn__IdConversation ?? default;
            set => __pbn__IdConversation = value;
        }
        public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
        public void ResetIdConversation() => __pbn__IdConversation = null;

    }

}
