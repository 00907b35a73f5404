/*
 * Request with a conversation id, a message text, a file name and the id of a message being
 * replied to, as protobuf-net fields 1 to 4. Each value keeps a nullable backing field, so an
 * unset value differs from one set to 0 or empty. The getters substitute those defaults, and the
 * ShouldSerialize and Reset pairs report and clear presence for the serializer. Unknown wire
 * fields survive in the extension object.
 */
using ProtoBuf;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    [ProtoContract]
    public class RequestWhisperMessage : IExtensible
    {
        private int? _IdConversation;

        [ProtoMember(1, IsRequired = false)]
        public int IdConversation
        {
            get { return _IdConversation ?? default(int); }
            set { _IdConversation = value; }
        }

        public bool ShouldSerializeIdConversation()
        {
            return _IdConversation.HasValue;
        }

        public void ResetIdConversation()
        {
            _IdConversation = null;
        }

        private string _Message;

        [DefaultValue("")]
        [ProtoMember(2, IsRequired = false)]
        public string Message
        {
            get { return _Message ?? ""; }
            set { _Message = value; }
        }

        public bool ShouldSerializeMessage()
        {
            return _Message != null;
        }

        public void ResetMessage()
        {
            _Message = null;
        }

        private string _FileName;

        [DefaultValue("")]
        [ProtoMember(3, IsRequired = false)]
        public string FileName
        {
            get { return _FileName ?? ""; }
            set { _FileName = value; }
        }

        public bool ShouldSerializeFileName()
        {
            return _FileName != null;
        }

        public void ResetFileName()
        {
            _FileName = null;
        }

        private int? _ReplyOnIdMessage;

        [ProtoMember(4, IsRequired = false)]
        public int ReplyOnIdMessage
        {
            // An unset value reads 0, so callers cannot use 0 to mean "no reply".
            // ShouldSerializeReplyOnIdMessage shows whether a value was actually given.
            get { return _ReplyOnIdMessage ?? default(int); }
            set { _ReplyOnIdMessage = value; }
        }

        public bool ShouldSerializeReplyOnIdMessage()
        {
            return _ReplyOnIdMessage.HasValue;
        }

        public void ResetReplyOnIdMessage()
        {
            _ReplyOnIdMessage = null;
        }

        private IExtension __pbn__extensionData;

        /// <summary>
        /// The extension store keeps fields this contract does not declare, so a decoded message
        /// can be written back without losing them.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
