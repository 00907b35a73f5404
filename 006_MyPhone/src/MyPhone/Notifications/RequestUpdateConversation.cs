/*
 * Protobuf-net message with a conversation id followed by optional changes: an archived flag, two
 * names and a list of ChatRecipientEx entries. Each scalar records whether it was set, so a
 * receiver can tell a left-out value apart from one set to false or "".
 */
using ProtoBuf;
using System.Collections.Generic;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class RequestUpdateConversation : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        public int IdConversation
        {
            get => __pbn__IdConversation.GetValueOrDefault();
            set => __pbn__IdConversation = value;
        }

        public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
        public void ResetIdConversation() => __pbn__IdConversation = null;
        private int? __pbn__IdConversation;

        /// <summary>
        /// Setting IsArchived = false writes tag 2 with false. Leaving it unset writes nothing.
        /// Through the getter alone, both read false.
        /// </summary>
        [ProtoMember(2)]
        public bool IsArchived
        {
            get => __pbn__IsArchived.GetValueOrDefault();
            set => __pbn__IsArchived = value;
        }

        public bool ShouldSerializeIsArchived() => __pbn__IsArchived != null;
        public void ResetIsArchived() => __pbn__IsArchived = null;
        private bool? __pbn__IsArchived;

        /// <summary>
        /// PrivateName and PublicName follow the same rule: a null backing value drops the tag, and
        /// an explicit "" is sent as an empty string.
        /// </summary>
        [ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PrivateName
        {
            get => __pbn__PrivateName ?? "";
            set => __pbn__PrivateName = value;
        }

        public bool ShouldSerializePrivateName() => __pbn__PrivateName != null;
        public void ResetPrivateName() => __pbn__PrivateName = null;
        private string __pbn__PrivateName;

        [ProtoMember(4)]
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
        /// Getter-only list, created at construction and never null. Deserializing adds to it, so a
        /// reused instance keeps its earlier entries.
        /// </summary>
        [ProtoMember(5)]
        public List<ChatRecipientEx> ParticipantUpdates { get; } = new List<ChatRecipientEx>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
