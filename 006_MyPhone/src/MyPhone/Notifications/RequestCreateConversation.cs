/*
 * Protobuf-net message whose members are a conversation id and several strings, filling tags 1 to
 * 6. Every member is optional through a nullable backing field. Only members that were assigned
 * are written, and absent strings read as "" rather than null. The extension store preserves tags
 * this class does not declare.
 */
using ProtoBuf;

namespace MyPhone.Notifications
{
    [ProtoContract()]
    public class RequestCreateConversation : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Party
        {
            // The ?? fallback means callers can use the value without a null check. It also hides
            // whether the field arrived, so use ShouldSerializeParty when that matters.
            get => __pbn__Party ?? "";
            set => __pbn__Party = value;
        }

        /// <summary>
        /// Assigning null through the setter has the same effect as ResetParty: tag 1 is dropped
        /// from the output.
        /// </summary>
        public bool ShouldSerializeParty() => __pbn__Party != null;
        public void ResetParty() => __pbn__Party = null;
        private string __pbn__Party;

        [ProtoMember(2)]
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
        /// Sits at tag 3 between the strings. Tags are fixed by the attributes, so reordering the
        /// members in source does not change the wire format.
        /// </summary>
        [ProtoMember(3)]
        public int IdConversation
        {
            get => __pbn__IdConversation.GetValueOrDefault();
            set => __pbn__IdConversation = value;
        }

        public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
        public void ResetIdConversation() => __pbn__IdConversation = null;
        private int? __pbn__IdConversation;

        [ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PrivateName
        {
            get => __pbn__PrivateName ?? "";
            set => __pbn__PrivateName = value;
        }

        public bool ShouldSerializePrivateName() => __pbn__PrivateName != null;
        public void ResetPrivateName() => __pbn__PrivateName = null;
        private string __pbn__PrivateName;

        /// <summary>
        /// Absent and explicitly empty look the same through the getter, since both read "". They
        /// differ on the wire: an explicit "" is written as an empty field.
        /// </summary>
        [ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string UserData
        {
            get => __pbn__UserData ?? "";
            set => __pbn__UserData = value;
        }

        public bool ShouldSerializeUserData() => __pbn__UserData != null;
        public void ResetUserData() => __pbn__UserData = null;
        private string __pbn__UserData;

        /// <summary>
        /// Tag 6, the highest tag in this message. A new member needs an unused tag number.
        /// </summary>
        [ProtoMember(6)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CnvGid
        {
            get => __pbn__CnvGid ?? "";
            set => __pbn__CnvGid = value;
        }

        public bool ShouldSerializeCnvGid() => __pbn__CnvGid != null;
        public void ResetCnvGid() => __pbn__CnvGid = null;
        private string __pbn__CnvGid;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
    }
}
