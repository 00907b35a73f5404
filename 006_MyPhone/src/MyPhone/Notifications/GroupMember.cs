/*
 * Holds one group member's state as a protobuf message keyed by field numbers 1 to 34. The fields
 * cover identity, presence and status, forwarding, a set of override fields, and role flags. It
 * uses the same presence scheme as the other message types here. Most members have a nullable
 * private slot: the getter replaces an unset slot with a fallback, ShouldSerializeX returns true
 * once any value is assigned, and ResetX clears it. The three DateTime properties and Connections
 * are plain auto-properties with no presence tracking. Unknown wire fields go to the extension
 * store, so re-serializing a member keeps fields this type does not declare.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// One member of a group as the group's members list pushes it; keyed by Id.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class GroupMember : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds fields from the wire that match none of the numbered members below. It stays null
        /// until something asks for it to be created.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        /// <summary>
        /// Called by protobuf-net to reach the unknown-field store. It passes the field by ref so
        /// the shared helper can create the store when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// An unset Action reads as NoUpdates. Assigning NoUpdates explicitly still makes
        /// ShouldSerializeAction true.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
        public ActionType Action
        {
            get => __pbn__Action ?? ActionType.NoUpdates;
            set => __pbn__Action = value;
        }
        public bool ShouldSerializeAction() => __pbn__Action != null;
        public void ResetAction() => __pbn__Action = null;
        private ActionType? __pbn__Action;

        /// <summary>
        /// Id falls back to 0 when unset. Check ShouldSerializeId to tell a missing Id from an
        /// explicit 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public int Id
        {
            get => __pbn__Id ?? default;
            set => __pbn__Id = value;
        }
        public bool ShouldSerializeId() => __pbn__Id != null;
        public void ResetId() => __pbn__Id = null;
        private int? __pbn__Id;

        /// <summary>
        /// String fields in this class treat null as unset. Setting ExtensionNumber to null makes
        /// the getter return "" and ShouldSerializeExtensionNumber return false, exactly as after
        /// ResetExtensionNumber.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ExtensionNumber
        {
            get => __pbn__ExtensionNumber ?? "";
            set => __pbn__ExtensionNumber = value;
        }
        public bool ShouldSerializeExtensionNumber() => __pbn__ExtensionNumber != null;
        public void ResetExtensionNumber() => __pbn__ExtensionNumber = null;
        private string __pbn__ExtensionNumber;

        [global::ProtoBuf.ProtoMember(4)]
        [global::System.ComponentModel.DefaultValue("")]
        public string FirstName
        {
            get => __pbn__FirstName ?? "";
            set => __pbn__FirstName = value;
        }
        public bool ShouldSerializeFirstName() => __pbn__FirstName != null;
        public void ResetFirstName() => __pbn__FirstName = null;
        private string __pbn__FirstName;

        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string LastName
        {
            get => __pbn__LastName ?? "";
            set => __pbn__LastName = value;
        }
        public bool ShouldSerializeLastName() => __pbn__LastName != null;
        public void ResetLastName() => __pbn__LastName = null;
        private string __pbn__LastName;

        /// <summary>
        /// The boolean state flags read as false when unset. IsRegistered, IsDnd, QueueStatus,
        /// IsBusy and IsRinging are kept independently, and no code here makes one depend on
        /// another.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6)]
        public bool IsRegistered
        {
            get => __pbn__IsRegistered ?? default;
            set => __pbn__IsRegistered = value;
        }
        public bool ShouldSerializeIsRegistered() => __pbn__IsRegistered != null;
        public void ResetIsRegistered() => __pbn__IsRegistered = null;
        private bool? __pbn__IsRegistered;

        [global::ProtoBuf.ProtoMember(7)]
        public bool IsDnd
        {
            get => __pbn__IsDnd ?? default;
            set => __pbn__IsDnd = value;
        }
        public bool ShouldSerializeIsDnd() => __pbn__IsDnd != null;
        public void ResetIsDnd() => __pbn__IsDnd = null;
        private bool? __pbn__IsDnd;

        /// <summary>
        /// CurrentProfile and CurrentProfileInternalName (field 14) are separate fields. Nothing
        /// here keeps the two in step, so either can be present without the other.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CurrentProfile
        {
            get => __pbn__CurrentProfile ?? "";
            set => __pbn__CurrentProfile = value;
        }
        public bool ShouldSerializeCurrentProfile() => __pbn__CurrentProfile != null;
        public void ResetCurrentProfile() => __pbn__CurrentProfile = null;
        private string __pbn__CurrentProfile;

        [global::ProtoBuf.ProtoMember(9)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CurrentStatus
        {
            get => __pbn__CurrentStatus ?? "";
            set => __pbn__CurrentStatus = value;
        }
        public bool ShouldSerializeCurrentStatus() => __pbn__CurrentStatus != null;
        public void ResetCurrentStatus() => __pbn__CurrentStatus = null;
        private string __pbn__CurrentStatus;

        [global::ProtoBuf.ProtoMember(10)]
        public bool QueueStatus
        {
            get => __pbn__QueueStatus ?? default;
            set => __pbn__QueueStatus = value;
        }
        public bool ShouldSerializeQueueStatus() => __pbn__QueueStatus != null;
        public void ResetQueueStatus() => __pbn__QueueStatus = null;
        private bool? __pbn__QueueStatus;

        [global::ProtoBuf.ProtoMember(11)]
        public bool IsBusy
        {
            get => __pbn__IsBusy ?? default;
            set => __pbn__IsBusy = value;
        }
        public bool ShouldSerializeIsBusy() => __pbn__IsBusy != null;
        public void ResetIsBusy() => __pbn__IsBusy = null;
        private bool? __pbn__IsBusy;

        /// <summary>
        /// The only enum in this class with a non-zero fallback: an unset ChatStatus reads as
        /// Online, matching its DefaultValue attribute. A member whose message lacks field 12
        /// therefore appears Online unless another source says otherwise.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12)]
        [global::System.ComponentModel.DefaultValue(ChatStatusType.Online)]
        public ChatStatusType ChatStatus
        {
            get => __pbn__ChatStatus ?? ChatStatusType.Online;
            set => __pbn__ChatStatus = value;
        }
        public bool ShouldSerializeChatStatus() => __pbn__ChatStatus != null;
        public void ResetChatStatus() => __pbn__ChatStatus = null;
        private ChatStatusType? __pbn__ChatStatus;

        [global::ProtoBuf.ProtoMember(13)]
        [global::System.ComponentModel.DefaultValue("")]
        public string MobileNumber
        {
            get => __pbn__MobileNumber ?? "";
            set => __pbn__MobileNumber = value;
        }
        public bool ShouldSerializeMobileNumber() => __pbn__MobileNumber != null;
        public void ResetMobileNumber() => __pbn__MobileNumber = null;
        private string __pbn__MobileNumber;

        [global::ProtoBuf.ProtoMember(14)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CurrentProfileInternalName
        {
            get => __pbn__CurrentProfileInternalName ?? "";
            set => __pbn__CurrentProfileInternalName = value;
        }
        public bool ShouldSerializeCurrentProfileInternalName() => __pbn__CurrentProfileInternalName != null;
        public void ResetCurrentProfileInternalName() => __pbn__CurrentProfileInternalName = null;
        private string __pbn__CurrentProfileInternalName;

        /// <summary>
        /// A nested message held by reference with no presence slot. It is null until assigned or
        /// read from the wire, so readers must check it before dereferencing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15)]
        public LocalConnections Connections { get; set; }

        /// <summary>
        /// An unset value reads as the enum's zero value. AwayNumber (field 17) is a separate
        /// field, and nothing here requires it to be filled for any particular AwayFwdType.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16)]
        public ForwardDestinationType AwayFwdType
        {
            get => __pbn__AwayFwdType ?? default;
            set => __pbn__AwayFwdType = value;
        }
        public bool ShouldSerializeAwayFwdType() => __pbn__AwayFwdType != null;
        public void ResetAwayFwdType() => __pbn__AwayFwdType = null;
        private ForwardDestinationType? __pbn__AwayFwdType;

        [global::ProtoBuf.ProtoMember(17)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AwayNumber
        {
            get => __pbn__AwayNumber ?? "";
            set => __pbn__AwayNumber = value;
        }
        public bool ShouldSerializeAwayNumber() => __pbn__AwayNumber != null;
        public void ResetAwayNumber() => __pbn__AwayNumber = null;
        private string __pbn__AwayNumber;

        [global::ProtoBuf.ProtoMember(18)]
        [global::System.ComponentModel.DefaultValue("")]
        public string EmailAddress
        {
            get => __pbn__EmailAddress ?? "";
            set => __pbn__EmailAddress = value;
        }
        public bool ShouldSerializeEmailAddress() => __pbn__EmailAddress != null;
        public void ResetEmailAddress() => __pbn__EmailAddress = null;
        private string __pbn__EmailAddress;

        /// <summary>
        /// StatusTemporarilyChanged and the Override fields 20 to 26 are stored independently.
        /// Setting or resetting one never touches the others or the non-override CurrentProfile and
        /// CurrentStatus fields.
        /// </summary>
        [global::ProtoBuf.ProtoMember(19)]
        public bool StatusTemporarilyChanged
        {
            get => __pbn__StatusTemporarilyChanged ?? default;
            set => __pbn__StatusTemporarilyChanged = value;
        }
        public bool ShouldSerializeStatusTemporarilyChanged() => __pbn__StatusTemporarilyChanged != null;
        public void ResetStatusTemporarilyChanged() => __pbn__StatusTemporarilyChanged = null;
        private bool? __pbn__StatusTemporarilyChanged;

        /// <summary>
        /// An empty result can mean either unset or an explicit "". Use
        /// ShouldSerializeOverrideCurrentProfile to tell which.
        /// </summary>
        [global::ProtoBuf.ProtoMember(20)]
        [global::System.ComponentModel.DefaultValue("")]
        public string OverrideCurrentProfile
        {
            get => __pbn__OverrideCurrentProfile ?? "";
            set => __pbn__OverrideCurrentProfile = value;
        }
        public bool ShouldSerializeOverrideCurrentProfile() => __pbn__OverrideCurrentProfile != null;
        public void ResetOverrideCurrentProfile() => __pbn__OverrideCurrentProfile = null;
        private string __pbn__OverrideCurrentProfile;

        [global::ProtoBuf.ProtoMember(21)]
        [global::System.ComponentModel.DefaultValue("")]
        public string OverrideCurrentStatus
        {
            get => __pbn__OverrideCurrentStatus ?? "";
            set => __pbn__OverrideCurrentStatus = value;
        }
        public bool ShouldSerializeOverrideCurrentStatus() => __pbn__OverrideCurrentStatus != null;
        public void ResetOverrideCurrentStatus() => __pbn__OverrideCurrentStatus = null;
        private string __pbn__OverrideCurrentStatus;

        /// <summary>
        /// Auto-property without presence tracking. Nothing here converts the value to UTC or
        /// checks DateTime.Kind, so it keeps whatever Kind the assigned value had.
        /// </summary>
        [global::ProtoBuf.ProtoMember(22)]
        public DateTime OverrideExpiresAtUTCTime { get; set; }

        [global::ProtoBuf.ProtoMember(23)]
        [global::System.ComponentModel.DefaultValue("")]
        public string OverrideCurrentProfileInternalName
        {
            get => __pbn__OverrideCurrentProfileInternalName ?? "";
            set => __pbn__OverrideCurrentProfileInternalName = value;
        }
        public bool ShouldSerializeOverrideCurrentProfileInternalName() => __pbn__OverrideCurrentProfileInternalName != null;
        public void ResetOverrideCurrentProfileInternalName() => __pbn__OverrideCurrentProfileInternalName = null;
        private string __pbn__OverrideCurrentProfileInternalName;

        /// <summary>
        /// The text is kept as an opaque string, with no parsing or length check in this class.
        /// </summary>
        [global::ProtoBuf.ProtoMember(24)]
        [global::System.ComponentModel.DefaultValue("")]
        public string OverrideAttachedData
        {
            get => __pbn__OverrideAttachedData ?? "";
            set => __pbn__OverrideAttachedData = value;
        }
        public bool ShouldSerializeOverrideAttachedData() => __pbn__OverrideAttachedData != null;
        public void ResetOverrideAttachedData() => __pbn__OverrideAttachedData = null;
        private string __pbn__OverrideAttachedData;

        /// <summary>
        /// Same fallback as AwayFwdType: an unset value reads as the enum's zero value, and
        /// OverrideNumber (field 26) is tracked separately.
        /// </summary>
        [global::ProtoBuf.ProtoMember(25)]
        public ForwardDestinationType OverrideFwdType
        {
            get => __pbn__OverrideFwdType ?? default;
            set => __pbn__OverrideFwdType = value;
        }
        public bool ShouldSerializeOverrideFwdType() => __pbn__OverrideFwdType != null;
        public void ResetOverrideFwdType() => __pbn__OverrideFwdType = null;
        private ForwardDestinationType? __pbn__OverrideFwdType;

        [global::ProtoBuf.ProtoMember(26)]
        [global::System.ComponentModel.DefaultValue("")]
        public string OverrideNumber
        {
            get => __pbn__OverrideNumber ?? "";
            set => __pbn__OverrideNumber = value;
        }
        public bool ShouldSerializeOverrideNumber() => __pbn__OverrideNumber != null;
        public void ResetOverrideNumber() => __pbn__OverrideNumber = null;
        private string __pbn__OverrideNumber;

        [global::ProtoBuf.ProtoMember(27)]
        public bool IsRinging
        {
            get => __pbn__IsRinging ?? default;
            set => __pbn__IsRinging = value;
        }
        public bool ShouldSerializeIsRinging() => __pbn__IsRinging != null;
        public void ResetIsRinging() => __pbn__IsRinging = null;
        private bool? __pbn__IsRinging;

        /// <summary>
        /// ContactImage is held as a plain string like the other text fields. This class never
        /// decodes or validates it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(28)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ContactImage
        {
            get => __pbn__ContactImage ?? "";
            set => __pbn__ContactImage = value;
        }
        public bool ShouldSerializeContactImage() => __pbn__ContactImage != null;
        public void ResetContactImage() => __pbn__ContactImage = null;
        private string __pbn__ContactImage;

        [global::ProtoBuf.ProtoMember(29)]
        public bool IsInternal
        {
            get => __pbn__IsInternal ?? default;
            set => __pbn__IsInternal = value;
        }
        public bool ShouldSerializeIsInternal() => __pbn__IsInternal != null;
        public void ResetIsInternal() => __pbn__IsInternal = null;
        private bool? __pbn__IsInternal;

        [global::ProtoBuf.ProtoMember(30)]
        public bool IsQueueAgent
        {
            get => __pbn__IsQueueAgent ?? default;
            set => __pbn__IsQueueAgent = value;
        }
        public bool ShouldSerializeIsQueueAgent() => __pbn__IsQueueAgent != null;
        public void ResetIsQueueAgent() => __pbn__IsQueueAgent = null;
        private bool? __pbn__IsQueueAgent;

        /// <summary>
        /// Like the other DateTime properties, it has no ShouldSerialize or Reset method and starts
        /// as default(DateTime).
        /// </summary>
        [global::ProtoBuf.ProtoMember(31)]
        public DateTime MonitorExpiration { get; set; }

        /// <summary>
        /// ExtGuid is kept as a string. No GUID format is parsed or enforced here, so any text
        /// round-trips unchanged.
        /// </summary>
        [global::ProtoBuf.ProtoMember(32)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ExtGuid
        {
            get => __pbn__ExtGuid ?? "";
            set => __pbn__ExtGuid = value;
        }
        public bool ShouldSerializeExtGuid() => __pbn__ExtGuid != null;
        public void ResetExtGuid() => __pbn__ExtGuid = null;
        private string __pbn__ExtGuid;

        /// <summary>
        /// IsInternal, IsQueueAgent and IsAIAgent are independent flags. All three can be true
        /// together, or all unset and read as false.
        /// </summary>
        [global::ProtoBuf.ProtoMember(33)]
        public bool IsAIAgent
        {
            get => __pbn__IsAIAgent ?? default;
            set => __pbn__IsAIAgent = value;
        }
        public bool ShouldSerializeIsAIAgent() => __pbn__IsAIAgent != null;
        public void ResetIsAIAgent() => __pbn__IsAIAgent = null;
        private bool? __pbn__IsAIAgent;

        /// <summary>
        /// VmailEnabled, field 34, is the highest field number in the class. A new field needs a
        /// number not already used above, because protobuf-net maps wire data by number rather than
        /// by property name.
        /// </summary>
        [global::ProtoBuf.ProtoMember(34)]
        public bool VmailEnabled
        {
            get => __pbn__VmailEnabled ?? default;
            set => __pbn__VmailEnabled = value;
        }
        public bool ShouldSerializeVmailEnabled() => __pbn__VmailEnabled != null;
        public void ResetVmailEnabled() => __pbn__VmailEnabled = null;
        private bool? __pbn__VmailEnabled;
    }
}
