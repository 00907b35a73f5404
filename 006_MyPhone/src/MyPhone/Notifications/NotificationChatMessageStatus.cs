/*
 * Holds a chat message status notification as a protobuf-net contract: message ids and global ids,
 * a recipient status, a conversation id, and conversation and sender global ids. Each scalar and
 * string field has a nullable backing field, so a value that was never set can be told apart from
 * one set to 0 or an empty string. The getters hide null behind those defaults, and the
 * ShouldSerialize and Reset methods report and clear that presence for the serializer. Fields the
 * contract does not know are kept in the extension object, so they survive a read and a later
 * write.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class NotificationChatMessageStatus : IExtensible
    {
        private int? _IdConversation;

        /// <summary>
        /// The contract names field 1 IdMessage. An array has no presence flag, so a null array
        /// simply writes nothing.
        /// </summary>
        [ProtoMember(1, Name = "IdMessage", IsRequired = false)]
        public int[] IdMessages { get; set; }

        private ChatRecipientRef _RecipientStatus;

        [ProtoMember(2, IsRequired = false)]
        public ChatRecipientRef RecipientStatus
        {
            get { return _RecipientStatus; }
            set { _RecipientStatus = value; }
        }

        [ProtoMember(3, IsRequired = false)]
        public int IdConversation
        {
            get { return _IdConversation ?? default(int); }
            set { _IdConversation = value; }
        }

        /// <summary>
        /// Assigning 0 still makes this return true, so 0 is written even though the getter would
        /// read 0 either way.
        /// </summary>
        public bool ShouldSerializeIdConversation()
        {
            return _IdConversation.HasValue;
        }

        public void ResetIdConversation()
        {
            _IdConversation = null;
        }

        [ProtoMember(4, Name = "MsgGid", IsRequired = false)]
        public List<string> MsgGids { get; } = [];

        private string _CnvGid;

        [DefaultValue("")]
        [ProtoMember(5, IsRequired = false)]
        public string CnvGid
        {
            get { return _CnvGid ?? ""; }
            set { _CnvGid = value; }
        }

        public bool ShouldSerializeCnvGid()
        {
            return _CnvGid != null;
        }

        public void ResetCnvGid()
        {
            _CnvGid = null;
        }

        private string _SenderGid;

        [DefaultValue("")]
        [ProtoMember(6, IsRequired = false)]
        public string SenderGid
        {
            get { return _SenderGid ?? ""; }
            set { _SenderGid = value; }
        }

        public bool ShouldSerializeSenderGid()
        {
            return _SenderGid != null;
        }

        public void ResetSenderGid()
        {
            _SenderGid = null;
        }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
