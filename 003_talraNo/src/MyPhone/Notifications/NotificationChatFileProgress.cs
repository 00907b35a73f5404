/*
 * Carries a progress update for one chat file: a required id, a conversation id and a nested
 * ChatFile describing the transfer. Optional fields use nullable backing members with
 * ShouldSerialize and Reset pairs, so unset fields are left out of the output.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public class NotificationChatFileProgress : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// IsRequired means tag 1 is written on every serialisation, even when Id is 0, and it has
        /// no presence tracking.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int Id { get; set; }

        private string __pbn__Party;
        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        [global::System.ObsoleteAttribute()]
        public string Party
        {
            get => __pbn__Party ?? "";
            set => __pbn__Party = value;
        }
        public bool ShouldSerializeParty() => __pbn__Party != null;
        public void ResetParty() => __pbn__Party = null;

        /// <summary>
        /// There is no initialiser, so File is null when tag 3 is absent and readers must allow for
        /// that.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public ChatFile File { get; set; }

        private int? __pbn__IdConversation;
        [global::ProtoBuf.ProtoMember(4)]
        public int IdConversation
        {
            get => __pbn__IdConversation ?? default;
            set => __pbn__IdConversation = value;
        }
        public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
        public void ResetIdConversation() => __pbn__IdConversation = null;

    }

}
