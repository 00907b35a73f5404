/*
 * Describes one chat conversation as a protobuf-net message. It holds names, queue fields, an
 * archived flag, who took it, a close reason, a string id and its recipient list. It is the
 * building block that the transfer notification, conversation-info response and list responses
 * embed. Scalars and strings use the nullable-backing-field pattern. A null backing field marks
 * the member as absent, so it is not written. Reading an absent member still gives a usable
 * default: "" for strings, 0 or false otherwise.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class ChatPartyInfo : IExtensible
    {
        /// <summary>
        /// Holds wire fields with tags this class does not declare, so they survive a read and
        /// re-write cycle.
        /// </summary>
        private IExtension __pbn__extensionData;

        /// <summary>
        /// Still carried on the wire as tag 1 when set. The Obsolete attribute only makes the
        /// compiler warn at places where C# code touches the property.
        /// </summary>
        [ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        [Obsolete]
        public string Party
        {
            // A null backing value reads as "", which matches the DefaultValue attribute above.
            // Callers therefore never see null here, even when the field was absent.
            get => __pbn__Party ?? "";
            set => __pbn__Party = value;
        }

        /// <summary>
        /// Returns true for an empty string that was set explicitly. Setting Party = "" writes tag
        /// 1 with zero length, while never setting it writes nothing.
        /// </summary>
        public bool ShouldSerializeParty() => __pbn__Party != null;
        public void ResetParty() => __pbn__Party = null;
        private string __pbn__Party;

        /// <summary>
        /// Tag 2 is not missing: it belongs to Recipients, declared at the bottom. Tags, not
        /// declaration order, fix the wire layout, so renumbering any tag breaks compatibility with
        /// existing peers.
        /// </summary>
        [ProtoMember(3)]
        public bool IsExternal
        {
            // Unset reads as false, the same as an explicit false. Use ShouldSerializeIsExternal
            // to tell the two apart.
            get => __pbn__IsExternal.GetValueOrDefault();
            set => __pbn__IsExternal = value;
        }

        public bool ShouldSerializeIsExternal() => __pbn__IsExternal != null;
        public void ResetIsExternal() => __pbn__IsExternal = null;
        private bool? __pbn__IsExternal;

        [ProtoMember(4)]
        public int IdConversation
        {
            get => __pbn__IdConversation.GetValueOrDefault();
            set => __pbn__IdConversation = value;
        }

        public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
        public void ResetIdConversation() => __pbn__IdConversation = null;
        private int? __pbn__IdConversation;

        [ProtoMember(5)]
        public bool IsArchived
        {
            get => __pbn__IsArchived.GetValueOrDefault();
            set => __pbn__IsArchived = value;
        }

        public bool ShouldSerializeIsArchived() => __pbn__IsArchived != null;
        public void ResetIsArchived() => __pbn__IsArchived = null;
        private bool? __pbn__IsArchived;

        [ProtoMember(6)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PrivateName
        {
            get => __pbn__PrivateName ?? "";
            set => __pbn__PrivateName = value;
        }

        public bool ShouldSerializePrivateName() => __pbn__PrivateName != null;
        public void ResetPrivateName() => __pbn__PrivateName = null;
        private string __pbn__PrivateName;

        [ProtoMember(7)]
        [global::System.ComponentModel.DefaultValue("")]
        public string QueueNo
        {
            get => __pbn__QueueNo ?? "";
            set => __pbn__QueueNo = value;
        }

        public bool ShouldSerializeQueueNo() => __pbn__QueueNo != null;
        public void ResetQueueNo() => __pbn__QueueNo = null;
        private string __pbn__QueueNo;

        [ProtoMember(8)]
        [global::System.ComponentModel.DefaultValue("")]
        public string QueueName
        {
            get => __pbn__QueueName ?? "";
            set => __pbn__QueueName = value;
        }

        public bool ShouldSerializeQueueName() => __pbn__QueueName != null;
        public void ResetQueueName() => __pbn__QueueName = null;
        private string __pbn__QueueName;

        [ProtoMember(9)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PublicName
        {
            get => __pbn__PublicName ?? "";
            set => __pbn__PublicName = value;
        }

        public bool ShouldSerializePublicName() => __pbn__PublicName != null;
        public void ResetPublicName() => __pbn__PublicName = null;
        private string __pbn__PublicName;

        /// <summary>
        /// A plain message reference with no presence flag. It is written only when non-null, and
        /// stays null after reading if tag 10 was absent.
        /// </summary>
        [ProtoMember(10)]
        public ChatRecipient TakenBy { get; set; }

        [ProtoMember(11)]
        [Obsolete]
        public int NumberOfMessages
        {
            get => __pbn__NumberOfMessages.GetValueOrDefault();
            set => __pbn__NumberOfMessages = value;
        }

        public bool ShouldSerializeNumberOfMessages() => __pbn__NumberOfMessages != null;
        public void ResetNumberOfMessages() => __pbn__NumberOfMessages = null;
        private int? __pbn__NumberOfMessages;

        /// <summary>
        /// When unset, the getter returns the enum's zero value from GetValueOrDefault, not the
        /// value named in the DefaultValue attribute. Those two agree only if that member is the
        /// enum's zero.
        /// </summary>
        [ProtoMember(12)]
        [global::System.ComponentModel.DefaultValue(ExternalChatCloseReason.ECCRLogoutByAnonymous)]
        public ExternalChatCloseReason CloseReason
        {
            get => __pbn__CloseReason.GetValueOrDefault();
            set => __pbn__CloseReason = value;
        }

        public bool ShouldSerializeCloseReason() => __pbn__CloseReason != null;
        public void ResetCloseReason() => __pbn__CloseReason = null;
        private ExternalChatCloseReason? __pbn__CloseReason;

        [ProtoMember(13)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CnvGid
        {
            get => __pbn__CnvGid ?? "";
            set => __pbn__CnvGid = value;
        }

        public bool ShouldSerializeCnvGid() => __pbn__CnvGid != null;
        public void ResetCnvGid() => __pbn__CnvGid = null;
        private string __pbn__CnvGid;

        /// <summary>
        /// Getter-only and created up front, so it is never null. Deserializing adds the decoded
        /// items to this existing list. To replace the contents, clear the list first rather than
        /// assigning a new one.
        /// </summary>
        [ProtoMember(2)]
        public List<ChatRecipientEx> Recipients { get; } = new List<ChatRecipientEx>();

        /// <summary>
        /// Explicit interface implementation that protobuf-net calls to get, and create lazily when
        /// asked, the store for unknown fields in __pbn__extensionData.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
