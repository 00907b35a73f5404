/*
 * Declares the protobuf-net contract for one recipient's state on a single message: recipient id,
 * delivery status, read and sender flags, a member id and an emoji. Each scalar has a nullable
 * backing field, so ShouldSerializeX writes only values that were set. The getters substitute 0,
 * CDSNotDelivered, false or "" for unset ones, and ResetX returns a field to unset.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class ChatRecipientRef : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Unset reads as 0. ShouldSerializeIdRecipient is the only way to tell that from a real id
        /// of 0.
        /// </summary>
        private int? __pbn__IdRecipient;
        [global::ProtoBuf.ProtoMember(1)]
        public int IdRecipient
        {
            get => __pbn__IdRecipient ?? default(int);
            set => __pbn__IdRecipient = value;
        }
        public bool ShouldSerializeIdRecipient() => __pbn__IdRecipient != null;
        public void ResetIdRecipient() => __pbn__IdRecipient = null;

        /// <summary>
        /// Unset reads as CDSNotDelivered, so a reference that never carried field 2 looks
        /// undelivered. An explicit CDSNotDelivered is written; an unset one is not.
        /// </summary>
        private global::MyPhone.Notifications.ChatDeliveryStatus? __pbn__Delivery;
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue(global::MyPhone.Notifications.ChatDeliveryStatus.CDSNotDelivered)]
        public global::MyPhone.Notifications.ChatDeliveryStatus Delivery
        {
            get => __pbn__Delivery ?? global::MyPhone.Notifications.ChatDeliveryStatus.CDSNotDelivered;
            set => __pbn__Delivery = value;
        }
        public bool ShouldSerializeDelivery() => __pbn__Delivery != null;
        public void ResetDelivery() => __pbn__Delivery = null;

        private bool? __pbn__IsRead;
        [global::ProtoBuf.ProtoMember(3)]
        public bool IsRead
        {
            get => __pbn__IsRead ?? false;
            set => __pbn__IsRead = value;
        }
        public bool ShouldSerializeIsRead() => __pbn__IsRead != null;
        public void ResetIsRead() => __pbn__IsRead = null;

        private bool? __pbn__IsSender;
        [global::ProtoBuf.ProtoMember(4)]
        public bool IsSender
        {
            get => __pbn__IsSender ?? false;
            set => __pbn__IsSender = value;
        }
        public bool ShouldSerializeIsSender() => __pbn__IsSender != null;
        public void ResetIsSender() => __pbn__IsSender = null;

        private string __pbn__MemberGid;
        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string MemberGid
        {
            get => __pbn__MemberGid ?? "";
            set => __pbn__MemberGid = value;
        }
        public bool ShouldSerializeMemberGid() => __pbn__MemberGid != null;
        public void ResetMemberGid() => __pbn__MemberGid = null;

        /// <summary>
        /// An empty string set explicitly is still written as field 6. Only ResetEmoji or assigning
        /// null leaves it off the wire.
        /// </summary>
        private string __pbn__Emoji;
        [global::ProtoBuf.ProtoMember(6)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Emoji
        {
            get => __pbn__Emoji ?? "";
            set => __pbn__Emoji = value;
        }
        public bool ShouldSerializeEmoji() => __pbn__Emoji != null;
        public void ResetEmoji() => __pbn__Emoji = null;
    }
}
