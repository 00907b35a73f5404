/*
 * Describes a file being sent into a chat. It carries a required Name, the target IdConversation,
 * IdSender and an optional accompanying Message. A reply target can be given by numeric id or by
 * string gid, and MsgGid carries a gid for the new message itself. Optional fields use nullable
 * backing members, so only the fields that were assigned are written.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class RequestSendChatFile : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Required, so tag 1 is always written. As a plain auto-property with no default, Name
        /// starts null rather than "".
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Obsolete, but still written as tag 2 if it has been assigned.
        /// </summary>
        private string __pbn__Party;
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute()]
        public string Party
        {
            get => __pbn__Party ?? "";
            set => __pbn__Party = value;
        }
        public bool ShouldSerializeParty() => __pbn__Party != null;
        public void ResetParty() => __pbn__Party = null;

        private int? __pbn__IdConversation;
        [global::ProtoBuf.ProtoMember(3)]
        public int IdConversation
        {
            get => __pbn__IdConversation ?? default;
            set => __pbn__IdConversation = value;
        }
        public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
        public void ResetIdConversation() => __pbn__IdConversation = null;

        /// <summary>
        /// Unset reads 0 and is omitted.
        /// </summary>
        private int? __pbn__IdSender;
        [global::ProtoBuf.ProtoMember(4)]
        public int IdSender
        {
            get => __pbn__IdSender ?? default;
            set => __pbn__IdSender = value;
        }
        public bool ShouldSerializeIdSender() => __pbn__IdSender != null;
        public void ResetIdSender() => __pbn__IdSender = null;

        private string __pbn__Message;
        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Message
        {
            get => __pbn__Message ?? "";
            set => __pbn__Message = value;
        }
        public bool ShouldSerializeMessage() => __pbn__Message != null;
        public void ResetMessage() => __pbn__Message = null;

        /// <summary>
        /// The reply target can be given by id (tag 6), by gid (tag 7), or both. Each is written
        /// only if assigned, so when neither is set no reply tag is sent.
        /// </summary>
        private int? __pbn__ReplyOnIdMessage;
        [global::ProtoBuf.ProtoMember(6)]
        public int ReplyOnIdMessage
        {
            get => __pbn__ReplyOnIdMessage ?? default;
            set => __pbn__ReplyOnIdMessage = value;
        }
        public bool ShouldSerializeReplyOnIdMessage() => __pbn__ReplyOnIdMessage != null;
        public void ResetReplyOnIdMessage() => __pbn__ReplyOnIdMessage = null;

        private string __pbn__ReplyOnMsgGid;
        [global::ProtoBuf.ProtoMember(7)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ReplyOnMsgGid
        {
            get => __pbn__ReplyOnMsgGid ?? "";
            set => __pbn__ReplyOnMsgGid = value;
        }
        public bool ShouldSerializeReplyOnMsgGid() => __pbn__ReplyOnMsgGid != null;
        public void ResetReplyOnMsgGid() => __pbn__ReplyOnMsgGid = null;

        /// <summary>
        /// The gid for the message being sent, kept separate from ReplyOnMsgGid. Unset reads "" and
        /// is not written.
        /// </summary>
        private string __pbn__MsgGid;
        [global::ProtoBuf.ProtoMember(8)]
        [global::System.ComponentModel.DefaultValue("")]
        public string MsgGid
        {
            get => __pbn__MsgGid ?? "";
            set => __pbn__MsgGid = value;
        }
        public bool ShouldSerializeMsgGid() => __pbn__MsgGid != null;
        public void ResetMsgGid() => __pbn__MsgGid = null;

    }

}
