/*
 * Declares the protobuf-net request for editing a chat message: IdMessage and MsgGid name the
 * message, and Message holds the text. Each field keeps a nullable backing value, so a request can
 * carry only one of the two identifiers. An unset id reads as 0 and unset strings read as "", but
 * ShouldSerializeX keeps them off the wire.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class RequestEditChatMessage : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private int? __pbn__IdMessage;
        [global::ProtoBuf.ProtoMember(1)]
        public int IdMessage
        {
            get => __pbn__IdMessage ?? default(int);
            set => __pbn__IdMessage = value;
        }
        public bool ShouldSerializeIdMessage() => __pbn__IdMessage != null;
        public void ResetIdMessage() => __pbn__IdMessage = null;

        private string __pbn__MsgGid;
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string MsgGid
        {
            get => __pbn__MsgGid ?? "";
            set => __pbn__MsgGid = value;
        }
        public bool ShouldSerializeMsgGid() => __pbn__MsgGid != null;
        public void ResetMsgGid() => __pbn__MsgGid = null;

        /// <summary>
        /// Setting Message to "" writes an explicit empty text as field 3, which differs on the
        /// wire from leaving it unset.
        /// </summary>
        private string __pbn__Message;
        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Message
        {
            get => __pbn__Message ?? "";
            set => __pbn__Message = value;
        }
        public bool ShouldSerializeMessage() => __pbn__Message != null;
        public void ResetMessage() => __pbn__Message = null;
    }
}
