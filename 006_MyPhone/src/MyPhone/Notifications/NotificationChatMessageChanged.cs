/*
 * Declares the protobuf-net contract for a change to an existing chat message. The message is
 * identified both by IdMessage and by MsgGid, and its conversation by IdConversation and CnvGid.
 * The contract also carries the per-recipient references, the new text and an EditedAt time.
 * Scalars follow the nullable-backing pattern: getters return 0 or "" when unset, and
 * ShouldSerializeX decides whether a field is written.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class NotificationChatMessageChanged : global::ProtoBuf.IExtensible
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

        private int? __pbn__IdConversation;
        [global::ProtoBuf.ProtoMember(3)]
        public int IdConversation
        {
            get => __pbn__IdConversation ?? default(int);
            set => __pbn__IdConversation = value;
        }
        public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
        public void ResetIdConversation() => __pbn__IdConversation = null;

        private string __pbn__CnvGid;
        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CnvGid
        {
            get => __pbn__CnvGid ?? "";
            set => __pbn__CnvGid = value;
        }
        public bool ShouldSerializeCnvGid() => __pbn__CnvGid != null;
        public void ResetCnvGid() => __pbn__CnvGid = null;

        /// <summary>
        /// Get-only and created empty, so deserialization appends items to this list rather than
        /// replacing it. An empty list writes nothing for field 5, and callers add or clear items
        /// in place.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5)]
        public List<ChatRecipientRef> Recipients { get; } = new List<ChatRecipientRef>();

        private string __pbn__Message;
        [global::ProtoBuf.ProtoMember(6)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Message
        {
            get => __pbn__Message ?? "";
            set => __pbn__Message = value;
        }
        public bool ShouldSerializeMessage() => __pbn__Message != null;
        public void ResetMessage() => __pbn__Message = null;

        /// <summary>
        /// Uses the namespace's own DateTime type, not System.DateTime. Null omits field 7, and a
        /// message without field 7 reads back as null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7)]
        public global::MyPhone.Notifications.DateTime EditedAt { get; set; }
    }
}
