/*
 * Sends a text message into the conversation named by the required IdConversation. It can
 * optionally reply to another message identified by numeric id, by string gid, or both. The
 * optional fields are written only when assigned.
 */
using ProtoBuf;
using System.ComponentModel;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class RequestSendChatMessageToConversation : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Required, so tag 1 is written even when the id is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int IdConversation { get; set; }

        /// <summary>
        /// Unset reads "" and is omitted. Assigning "" writes an empty message body.
        /// </summary>
        private string __pbn__Message;
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Message
        {
            get => __pbn__Message ?? "";
            set => __pbn__Message = value;
        }
        public bool ShouldSerializeMessage() => __pbn__Message != null;
        public void ResetMessage() => __pbn__Message = null;

        /// <summary>
        /// Unset reads 0 and is left out. Only ShouldSerializeReplyOnIdMessage tells that apart
        /// from an explicit 0.
        /// </summary>
        private int? __pbn__ReplyOnIdMessage;
        [global::ProtoBuf.ProtoMember(3)]
        public int ReplyOnIdMessage
        {
            get => __pbn__ReplyOnIdMessage ?? default;
            set => __pbn__ReplyOnIdMessage = value;
        }
        public bool ShouldSerializeReplyOnIdMessage() => __pbn__ReplyOnIdMessage != null;
        public void ResetReplyOnIdMessage() => __pbn__ReplyOnIdMessage = null;

        private string __pbn__ReplyOnMsgGid;
        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ReplyOnMsgGid
        {
            get => __pbn__ReplyOnMsgGid ?? "";
            set => __pbn__ReplyOnMsgGid = value;
        }
        public bool ShouldSerializeReplyOnMsgGid() => __pbn__ReplyOnMsgGid != null;
        public void ResetReplyOnMsgGid() => __pbn__ReplyOnMsgGid = null;

    }

}
