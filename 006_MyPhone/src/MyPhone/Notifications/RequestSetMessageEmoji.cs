/*
 * Declares the protobuf-net request that sets an emoji on a message for one member. MsgGid and
 * IdMessage name the message, MemberGid names the member, and Emoji carries the value. Unlike the
 * message contracts in the other files, MsgGid is field 1 here and IdMessage is field 4, so the
 * numbers must not be copied between them.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class RequestSetMessageEmoji : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private string __pbn__MsgGid;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string MsgGid
        {
            get => __pbn__MsgGid ?? "";
            set => __pbn__MsgGid = value;
        }
        public bool ShouldSerializeMsgGid() => __pbn__MsgGid != null;
        public void ResetMsgGid() => __pbn__MsgGid = null;

        private string __pbn__MemberGid;
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string MemberGid
        {
            get => __pbn__MemberGid ?? "";
            set => __pbn__MemberGid = value;
        }
        public bool ShouldSerializeMemberGid() => __pbn__MemberGid != null;
        public void ResetMemberGid() => __pbn__MemberGid = null;

        /// <summary>
        /// Unset reads as "". ShouldSerializeEmoji tells an explicit empty Emoji, which is written
        /// as field 3, from one that was never set.
        /// </summary>
        private string __pbn__Emoji;
        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Emoji
        {
            get => __pbn__Emoji ?? "";
            set => __pbn__Emoji = value;
        }
        public bool ShouldSerializeEmoji() => __pbn__Emoji != null;
        public void ResetEmoji() => __pbn__Emoji = null;

        /// <summary>
        /// Unset reads as 0 and is not written, so a request that sets only MsgGid sends no field
        /// 4.
        /// </summary>
        private int? __pbn__IdMessage;
        [global::ProtoBuf.ProtoMember(4)]
        public int IdMessage
        {
            get => __pbn__IdMessage ?? default(int);
            set => __pbn__IdMessage = value;
        }
        public bool ShouldSerializeIdMessage() => __pbn__IdMessage != null;
        public void ResetIdMessage() => __pbn__IdMessage = null;
    }
}
