/*
 * Describes one conversation's unread state as a protobuf-net message with four optional fields:
 * party text, unread count, conversation id and archived flag. Each field is backed by a nullable,
 * so presence is tracked apart from value, and the getters fall back to an empty string, 0 or
 * false when nothing was set.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// One conversation with its count of unread messages.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class PartyWithUnreadMessages : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Party
        {
            get => __pbn__Party ?? "";
            set => __pbn__Party = value;
        }
        public bool ShouldSerializeParty() => __pbn__Party != null;
        public void ResetParty() => __pbn__Party = null;
        private string __pbn__Party;

        [global::ProtoBuf.ProtoMember(2)]
        public int Count
        {
            // Reading Count on a message that omitted it gives 0, the same as an explicit 0; only
            // ShouldSerializeCount can tell them apart.
            get => __pbn__Count ?? default;
            set => __pbn__Count = value;
        }
        public bool ShouldSerializeCount() => __pbn__Count != null;
        public void ResetCount() => __pbn__Count = null;
        private int? __pbn__Count;

        [global::ProtoBuf.ProtoMember(3)]
        public int IdConversation
        {
            get => __pbn__IdConversation ?? default;
            set => __pbn__IdConversation = value;
        }
        public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
        public void ResetIdConversation() => __pbn__IdConversation = null;
        private int? __pbn__IdConversation;

        [global::ProtoBuf.ProtoMember(4)]
        public bool IsArchived
        {
            get => __pbn__IsArchived ?? default;
            set => __pbn__IsArchived = value;
        }
        public bool ShouldSerializeIsArchived() => __pbn__IsArchived != null;
        /// <summary>
        /// ResetIsArchived drops the flag from the output, which differs from setting false, since
        /// an assigned false is still written.
        /// </summary>
        public void ResetIsArchived() => __pbn__IsArchived = null;
        private bool? __pbn__IsArchived;
    }
}
