/*
 * Carries one protobuf message of user and extension state, with each property mapped to a
 * numbered field up to 54 by protobuf-net attributes. Most scalar and string fields keep a
 * nullable backing field, so the class can tell "never set" apart from "set to the default value".
 * The public getter hides null behind a default, ShouldSerializeX reports presence to the
 * serializer, and ResetX clears it. Nested message fields and the two DateTime fields are plain
 * auto-properties with no such tracking. Incoming tags that this class does not declare are kept
 * in the extension store, so they survive being read and written again.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace MyPhone.Notifications
{
    /// <summary>
    /// ProtoContract makes protobuf-net serialize the members marked ProtoMember, matched by tag
    /// number rather than by property name. Renaming a property therefore leaves the wire format
    /// alone, but changing a tag number breaks compatibility with data written earlier.
    /// </summary>
    [ProtoContract()]
    public class MyExtensionInfo : IExtensible
    {
        /// <summary>
        /// Holds incoming fields whose tags are not declared here. It stays null until
        /// GetExtensionObject is asked to create it.
        /// </summary>
        private IExtension __pbn__extensionData;

        /// <summary>
        /// When unset, the getter returns default(ActionType), the enum's zero value, through
        /// GetValueOrDefault. The DefaultValue attribute does not feed the getter, so callers that
        /// need to know whether the field was actually set should check ShouldSerializeAction.
        /// </summary>
        [ProtoMember(1), DefaultValue(ActionType.NoUpdates)]
        public ActionType Action
        {
            get { return __pbn__Action.GetValueOrDefault(); }
            // Any assignment, even of the zero value, stores a non-null value and so marks the
            // field present, which means it will be written.
            set { __pbn__Action = value; }
        }

        /// <summary>
        /// protobuf-net finds this method by naming convention and calls it before writing tag 1.
        /// Returning false skips the field entirely.
        /// </summary>
        public bool ShouldSerializeAction()
        {
            return __pbn__Action != null;
        }

        /// <summary>
        /// Found by the same naming convention. After this call the getter falls back to its
        /// default and tag 1 is no longer written.
        /// </summary>
        public void ResetAction()
        {
            __pbn__Action = null;
        }

        /// <summary>
        /// Null means absent. This nullable is the only record of whether tag 1 was assigned or
        /// read.
        /// </summary>
        private ActionType? __pbn__Action;

        /// <summary>
        /// Example: setting Id = 0 stores 0, so ShouldSerializeId is true and tag 2 is written
        /// carrying 0. After ResetId the getter still returns 0, but tag 2 is omitted. The two
        /// cases differ only through ShouldSerializeId.
        /// </summary>
        [ProtoMember(2)]
        public int Id
        {
            get { return __pbn__Id.GetValueOrDefault(); }
            set { __pbn__Id = value; }
        }

        public bool ShouldSerializeId()
        {
            return __pbn__Id != null;
        }

        public void ResetId()
        {
            __pbn__Id = null;
        }

        private int? __pbn__Id;

        [ProtoMember(3), DefaultValue("")]
        public string Number
        {
            // The null-coalescing getter never returns null, so an unset Number and an empty one
            // both read as an empty string. Only ShouldSerializeNumber tells them apart.
            get { return __pbn__Number ?? ""; }
            // Assigning null clears presence exactly as ResetNumber does. Assigning an empty
            // string marks the field present, and it is written as a zero-length string.
            set { __pbn__Number = value; }
        }

        public bool ShouldSerializeNumber()
        {
            return __pbn__Number != null;
        }

        public void ResetNumber()
        {
            __pbn__Number = null;
        }

        private string __pbn__Number;

        [ProtoMember(4), DefaultValue("")]
        public string MobileNumber
        {
            get { return __pbn__MobileNumber ?? ""; }
            set { __pbn__MobileNumber = value; }
        }

        public bool ShouldSerializeMobileNumber()
        {
            return __pbn__MobileNumber != null;
        }

        public void ResetMobileNumber()
        {
            __pbn__MobileNumber = null;
        }

        private string __pbn__MobileNumber;

        [ProtoMember(5), DefaultValue("")]
        public string Email
        {
            get { return __pbn__Email ?? ""; }
            set { __pbn__Email = value; }
        }

        public bool ShouldSerializeEmail()
        {
            return __pbn__Email != null;
        }

        public void ResetEmail()
        {
            __pbn__Email = null;
        }

        private string __pbn__Email;

        [ProtoMember(6)]
        public bool QueueStatus
        {
            // Unset reads as false. The same nullable pattern as Id applies, so an explicit
            // QueueStatus = false is still written.
            get { return __pbn__QueueStatus.GetValueOrDefault(); }
            set { __pbn__QueueStatus = value; }
        }

        public bool ShouldSerializeQueueStatus()
        {
            return __pbn__QueueStatus != null;
        }

        public void ResetQueueStatus()
        {
            __pbn__QueueStatus = null;
        }

        private bool? __pbn__QueueStatus;

        [ProtoMember(7), DefaultValue("")]
        public string FirstName
        {
            get { return __pbn__FirstName ?? ""; }
            set { __pbn__FirstName = value; }
        }

        public bool ShouldSerializeFirstName()
        {
            return __pbn__FirstName != null;
        }

        public void ResetFirstName()
        {
            __pbn__FirstName = null;
        }

        private string __pbn__FirstName;

        [ProtoMember(8), DefaultValue("")]
        public string LastName
        {
            get { return __pbn__LastName ?? ""; }
            set { __pbn__LastName = value; }
        }

        public bool ShouldSerializeLastName()
        {
            return __pbn__LastName != null;
        }

        public void ResetLastName()
        {
            __pbn__LastName = null;
        }

        private string __pbn__LastName;

        /// <summary>
        /// A nested message with no presence flag: null means the field is absent, and protobuf-net
        /// does not write it. On read, an instance is assigned here only if tag 9 appears in the
        /// data.
        /// </summary>
        [ProtoMember(9)]
        public Registrations ActiveDevices { get; set; }

        [ProtoMember(10)]
        public int CurrentProfile
        {
            get { return __pbn__CurrentProfile.GetValueOrDefault(); }
            set { __pbn__CurrentProfile = value; }
        }

        public bool ShouldSerializeCurrentProfile()
        {
            return __pbn__CurrentProfile != null;
        }

        public void ResetCurrentProfile()
        {
            __pbn__CurrentProfile = null;
        }

        private int? __pbn__CurrentProfile;

        /// <summary>
        /// VoiceMailBox, MyGroups, MyProfiles and MyCalls follow the same null-means-absent rule as
        /// ActiveDevices. Each one is independent of the scalar counters elsewhere in this class.
        /// </summary>
        [ProtoMember(11)]
        public VoiceMails VoiceMailBox { get; set; }

        [ProtoMember(12)]
        public GroupIds MyGroups { get; set; }

        [ProtoMember(13)]
        public ForwardingProfiles MyProfiles { get; set; }

        /// <summary>
        /// Name only sets the field name used in schema output. On the wire the member is
        /// identified by tag 14 alone, so the C# name Dnd and the contract name DND may differ.
        /// </summary>
        [ProtoMember(14, Name = @"DND")]
        public bool Dnd
        {
            get { return __pbn__Dnd.GetValueOrDefault(); }
            set { __pbn__Dnd = value; }
        }

        public bool ShouldSerializeDnd()
        {
            return __pbn__Dnd != null;
        }

        public void ResetDnd()
        {
            __pbn__Dnd = null;
        }

        private bool? __pbn__Dnd;

        [ProtoMember(15)]
        public Calls MyCalls { get; set; }

        [ProtoMember(16)]
        public int OfficeHours
        {
            get { return __pbn__OfficeHours.GetValueOrDefault(); }
            set { __pbn__OfficeHours = value; }
        }

        public bool ShouldSerializeOfficeHours()
        {
            return __pbn__OfficeHours != null;
        }

        public void ResetOfficeHours()
        {
            __pbn__OfficeHours = null;
        }

        private int? __pbn__OfficeHours;

        [ProtoMember(17), DefaultValue(ChatStatusType.Online)]
        public ChatStatusType ChatStatus
        {
            // As with Action, an unset ChatStatus reads as default(ChatStatusType) from
            // GetValueOrDefault, regardless of the DefaultValue attribute.
            // ShouldSerializeChatStatus reports whether a value was actually set.
            get { return __pbn__ChatStatus.GetValueOrDefault(); }
            set { __pbn__ChatStatus = value; }
        }

        public bool ShouldSerializeChatStatus()
        {
            return __pbn__ChatStatus != null;
        }

        public void ResetChatStatus()
        {
            __pbn__ChatStatus = null;
        }

        private ChatStatusType? __pbn__ChatStatus;

        /// <summary>
        /// Connections and OtherConnections share the LocalConnections type but are distinct fields
        /// on tags 18 and 20. Setting one never affects the other.
        /// </summary>
        [ProtoMember(18)]
        public LocalConnections Connections { get; set; }

        /// <summary>
        /// Tag 19 is not declared by this class. If incoming data carries it, protobuf-net keeps it
        /// in the extension store rather than binding it to a property.
        /// </summary>
        [ProtoMember(20)]
        public LocalConnections OtherConnections { get; set; }

        [ProtoMember(21)]
        public ConferenceParticipants PrivateConference { get; set; }

        [ProtoMember(22)]
        public bool AllowEditFwRules
        {
            get { return __pbn__AllowEditFwRules.GetValueOrDefault(); }
            set { __pbn__AllowEditFwRules = value; }
        }

        public bool ShouldSerializeAllowEditFwRules()
        {
            return __pbn__AllowEditFwRules != null;
        }

        public void ResetAllowEditFwRules()
        {
            __pbn__AllowEditFwRules = null;
        }

        private bool? __pbn__AllowEditFwRules;

        [ProtoMember(23), DefaultValue("")]
        public string DeskphonePassword
        {
            get { return __pbn__DeskphonePassword ?? ""; }
            set { __pbn__DeskphonePassword = value; }
        }

        public bool ShouldSerializeDeskphonePassword()
        {
            return __pbn__DeskphonePassword != null;
        }

        public void ResetDeskphonePassword()
        {
            __pbn__DeskphonePassword = null;
        }

        private string __pbn__DeskphonePassword;

        [ProtoMember(24)]
        public int MissedCallsCount
        {
            get { return __pbn__MissedCallsCount.GetValueOrDefault(); }
            set { __pbn__MissedCallsCount = value; }
        }

        public bool ShouldSerializeMissedCallsCount()
        {
            return __pbn__MissedCallsCount != null;
        }

        public void ResetMissedCallsCount()
        {
            __pbn__MissedCallsCount = null;
        }

        private int? __pbn__MissedCallsCount;

        [ProtoMember(25), DefaultValue("")]
        public string WebMeetingMD5Password
        {
            get { return __pbn__WebMeetingMD5Password ?? ""; }
            set { __pbn__WebMeetingMD5Password = value; }
        }

        public bool ShouldSerializeWebMeetingMD5Password()
        {
            return __pbn__WebMeetingMD5Password != null;
        }

        public void ResetWebMeetingMD5Password()
        {
            __pbn__WebMeetingMD5Password = null;
        }

        private string __pbn__WebMeetingMD5Password;

        [ProtoMember(26)]
        public WebRtcInboundRules WebRtcInboundRules { get; set; }

        /// <summary>
        /// HasCurrentProfileOverride and CurrentProfileOverride are separate fields, and this class
        /// does not link them. Setting one leaves the other's value and presence unchanged, so
        /// keeping them consistent falls to the caller.
        /// </summary>
        [ProtoMember(27)]
        public bool HasCurrentProfileOverride
        {
            get { return __pbn__HasCurrentProfileOverride.GetValueOrDefault(); }
            set { __pbn__HasCurrentProfileOverride = value; }
        }

        public bool ShouldSerializeHasCurrentProfileOverride()
        {
            return __pbn__HasCurrentProfileOverride != null;
        }

        public void ResetHasCurrentProfileOverride()
        {
            __pbn__HasCurrentProfileOverride = null;
        }

        private bool? __pbn__HasCurrentProfileOverride;

        [ProtoMember(28)]
        public int CurrentProfileOverride
        {
            get { return __pbn__CurrentProfileOverride.GetValueOrDefault(); }
            set { __pbn__CurrentProfileOverride = value; }
        }

        public bool ShouldSerializeCurrentProfileOverride()
        {
            return __pbn__CurrentProfileOverride != null;
        }

        public void ResetCurrentProfileOverride()
        {
            __pbn__CurrentProfileOverride = null;
        }

        private int? __pbn__CurrentProfileOverride;

        /// <summary>
        /// Unlike the nullable-backed scalars, this DateTime has no presence tracking. An instance
        /// that never assigned it holds default(DateTime), and no ShouldSerialize or Reset method
        /// exists to tell that apart from a real value.
        /// </summary>
        [ProtoMember(29)]
        public DateTime OverrideExpiresAtUTCTime { get; set; }

        [ProtoMember(30), DefaultValue("")]
        public string OverrideCurrentStatus
        {
            get { return __pbn__OverrideCurrentStatus ?? ""; }
            set { __pbn__OverrideCurrentStatus = value; }
        }

        public bool ShouldSerializeOverrideCurrentStatus()
        {
            return __pbn__OverrideCurrentStatus != null;
        }

        public void ResetOverrideCurrentStatus()
        {
            __pbn__OverrideCurrentStatus = null;
        }

        private string __pbn__OverrideCurrentStatus;

        [ProtoMember(31), DefaultValue("")]
        public string OverrideAttachedData
        {
            get { return __pbn__OverrideAttachedData ?? ""; }
            set { __pbn__OverrideAttachedData = value; }
        }

        public bool ShouldSerializeOverrideAttachedData()
        {
            return __pbn__OverrideAttachedData != null;
        }

        public void ResetOverrideAttachedData()
        {
            __pbn__OverrideAttachedData = null;
        }

        private string __pbn__OverrideAttachedData;

        [ProtoMember(32), DefaultValue("")]
        public string SharedBlfs
        {
            get { return __pbn__SharedBlfs ?? ""; }
            set { __pbn__SharedBlfs = value; }
        }

        public bool ShouldSerializeSharedBlfs()
        {
            return __pbn__SharedBlfs != null;
        }

        public void ResetSharedBlfs()
        {
            __pbn__SharedBlfs = null;
        }

        private string __pbn__SharedBlfs;

        [ProtoMember(33), DefaultValue("")]
        public string QuickMeetingLink
        {
            get { return __pbn__QuickMeetingLink ?? ""; }
            set { __pbn__QuickMeetingLink = value; }
        }

        public bool ShouldSerializeQuickMeetingLink()
        {
            return __pbn__QuickMeetingLink != null;
        }

        public void ResetQuickMeetingLink()
        {
            __pbn__QuickMeetingLink = null;
        }

        private string __pbn__QuickMeetingLink;

        [ProtoMember(34), DefaultValue("")]
        public string WmFriendlyName
        {
            get { return __pbn__WmFriendlyName ?? ""; }
            set { __pbn__WmFriendlyName = value; }
        }

        public bool ShouldSerializeWmFriendlyName()
        {
            return __pbn__WmFriendlyName != null;
        }

        public void ResetWmFriendlyName()
        {
            __pbn__WmFriendlyName = null;
        }

        private string __pbn__WmFriendlyName;

        [ProtoMember(35)]
        public bool WmPrivateRooms
        {
            get { return __pbn__WmPrivateRooms.GetValueOrDefault(); }
            set { __pbn__WmPrivateRooms = value; }
        }

        public bool ShouldSerializeWmPrivateRooms()
        {
            return __pbn__WmPrivateRooms != null;
        }

        public void ResetWmPrivateRooms()
        {
            __pbn__WmPrivateRooms = null;
        }

        private bool? __pbn__WmPrivateRooms;

        [ProtoMember(36)]
        public bool WmModerateParticipants
        {
            get { return __pbn__WmModerateParticipants.GetValueOrDefault(); }
            set { __pbn__WmModerateParticipants = value; }
        }

        public bool ShouldSerializeWmModerateParticipants()
        {
            return __pbn__WmModerateParticipants != null;
        }

        public void ResetWmModerateParticipants()
        {
            __pbn__WmModerateParticipants = null;
        }

        private bool? __pbn__WmModerateParticipants;

        [ProtoMember(37), DefaultValue("")]
        public string QuickMeetingOpenLink
        {
            get { return __pbn__QuickMeetingOpenLink ?? ""; }
            set { __pbn__QuickMeetingOpenLink = value; }
        }

        public bool ShouldSerializeQuickMeetingOpenLink()
        {
            return __pbn__QuickMeetingOpenLink != null;
        }

        public void ResetQuickMeetingOpenLink()
        {
            __pbn__QuickMeetingOpenLink = null;
        }

        private string __pbn__QuickMeetingOpenLink;

        [ProtoMember(38), DefaultValue("")]
        public string ContactImage
        {
            get { return __pbn__ContactImage ?? ""; }
            set { __pbn__ContactImage = value; }
        }

        public bool ShouldSerializeContactImage()
        {
            return __pbn__ContactImage != null;
        }

        public void ResetContactImage()
        {
            __pbn__ContactImage = null;
        }

        private string __pbn__ContactImage;

        [ProtoMember(39)]
        public bool CanSeeRecordings
        {
            get { return __pbn__CanSeeRecordings.GetValueOrDefault(); }
            set { __pbn__CanSeeRecordings = value; }
        }

        public bool ShouldSerializeCanSeeRecordings()
        {
            return __pbn__CanSeeRecordings != null;
        }

        public void ResetCanSeeRecordings()
        {
            __pbn__CanSeeRecordings = null;
        }

        private bool? __pbn__CanSeeRecordings;

        /// <summary>
        /// CanSeeRecordings and CanDeleteRecordings are independent flags. Nothing here requires
        /// delete permission to imply see permission.
        /// </summary>
        [ProtoMember(40)]
        public bool CanDeleteRecordings
        {
            get { return __pbn__CanDeleteRecordings.GetValueOrDefault(); }
            set { __pbn__CanDeleteRecordings = value; }
        }

        public bool ShouldSerializeCanDeleteRecordings()
        {
            return __pbn__CanDeleteRecordings != null;
        }

        public void ResetCanDeleteRecordings()
        {
            __pbn__CanDeleteRecordings = null;
        }

        private bool? __pbn__CanDeleteRecordings;

        /// <summary>
        /// Marked Obsolete, so code that uses it gets a warning. It still keeps tag 41 and is read
        /// and written like any other string field.
        /// </summary>
        [ProtoMember(41), DefaultValue("")]
        [Obsolete]
        public string ProvLink
        {
            get { return __pbn__ProvLink ?? ""; }
            set { __pbn__ProvLink = value; }
        }

        public bool ShouldSerializeProvLink()
        {
            return __pbn__ProvLink != null;
        }

        public void ResetProvLink()
        {
            __pbn__ProvLink = null;
        }

        private string __pbn__ProvLink;

        [ProtoMember(42)]
        public bool AllowControlOwnRecordings
        {
            get { return __pbn__AllowControlOwnRecordings.GetValueOrDefault(); }
            set { __pbn__AllowControlOwnRecordings = value; }
        }

        public bool ShouldSerializeAllowControlOwnRecordings()
        {
            return __pbn__AllowControlOwnRecordings != null;
        }

        public void ResetAllowControlOwnRecordings()
        {
            __pbn__AllowControlOwnRecordings = null;
        }

        private bool? __pbn__AllowControlOwnRecordings;

        /// <summary>
        /// Like the other nested messages, null means omitted. A non-null instance with nothing set
        /// inside is still written as an empty nested message, because the reference itself is
        /// present.
        /// </summary>
        [ProtoMember(43)]
        public PushSubscriptions Subscriptions { get; set; }

        [ProtoMember(44)]
        public bool AllowWebrtcEndpoint
        {
            get { return __pbn__AllowWebrtcEndpoint.GetValueOrDefault(); }
            set { __pbn__AllowWebrtcEndpoint = value; }
        }

        public bool ShouldSerializeAllowWebrtcEndpoint()
        {
            return __pbn__AllowWebrtcEndpoint != null;
        }

        public void ResetAllowWebrtcEndpoint()
        {
            __pbn__AllowWebrtcEndpoint = null;
        }

        private bool? __pbn__AllowWebrtcEndpoint;

        /// <summary>
        /// The same UserSettings type is sent on its own by RequestUpdateUserSettings. Here it
        /// travels inside this larger message on tag 45.
        /// </summary>
        [ProtoMember(45)]
        public UserSettings Settings { get; set; }

        [ProtoMember(46)]
        public DIDRuleInfos ActiveDids { get; set; }

        /// <summary>
        /// Holds the same kind of value as RequestSetLanguage.Language but belongs to a different
        /// message. Setting one does not update the other.
        /// </summary>
        [ProtoMember(47), DefaultValue("")]
        public string Language
        {
            get { return __pbn__Language ?? ""; }
            set { __pbn__Language = value; }
        }

        public bool ShouldSerializeLanguage()
        {
            return __pbn__Language != null;
        }

        public void ResetLanguage()
        {
            __pbn__Language = null;
        }

        private string __pbn__Language;

        [ProtoMember(48)]
        public bool Office365Enabled
        {
            get { return __pbn__Office365Enabled.GetValueOrDefault(); }
            set { __pbn__Office365Enabled = value; }
        }

        public bool ShouldSerializeOffice365Enabled()
        {
            return __pbn__Office365Enabled != null;
        }

        public void ResetOffice365Enabled()
        {
            __pbn__Office365Enabled = null;
        }

        private bool? __pbn__Office365Enabled;

        [ProtoMember(49)]
        public bool HasExchangeLicense
        {
            get { return __pbn__HasExchangeLicense.GetValueOrDefault(); }
            set { __pbn__HasExchangeLicense = value; }
        }

        public bool ShouldSerializeHasExchangeLicense()
        {
            return __pbn__HasExchangeLicense != null;
        }

        public void ResetHasExchangeLicense()
        {
            __pbn__HasExchangeLicense = null;
        }

        private bool? __pbn__HasExchangeLicense;

        /// <summary>
        /// Same as OverrideExpiresAtUTCTime: there is no presence tracking, and when unset the
        /// value reads as default(DateTime).
        /// </summary>
        [ProtoMember(50)]
        public DateTime MonitorExpiration { get; set; }

        [ProtoMember(51), DefaultValue("")]
        public string AgentSettings
        {
            get { return __pbn__AgentSettings ?? ""; }
            set { __pbn__AgentSettings = value; }
        }

        public bool ShouldSerializeAgentSettings()
        {
            return __pbn__AgentSettings != null;
        }

        public void ResetAgentSettings()
        {
            __pbn__AgentSettings = null;
        }

        private string __pbn__AgentSettings;

        /// <summary>
        /// TotalVmails and NewVmails are independent counters. Nothing in this class keeps
        /// NewVmails at or below TotalVmails.
        /// </summary>
        [ProtoMember(52)]
        public int TotalVmails
        {
            get { return __pbn__TotalVmails.GetValueOrDefault(); }
            set { __pbn__TotalVmails = value; }
        }

        public bool ShouldSerializeTotalVmails()
        {
            return __pbn__TotalVmails != null;
        }

        public void ResetTotalVmails()
        {
            __pbn__TotalVmails = null;
        }

        private int? __pbn__TotalVmails;

        [ProtoMember(53)]
        public int NewVmails
        {
            get { return __pbn__NewVmails.GetValueOrDefault(); }
            set { __pbn__NewVmails = value; }
        }

        public bool ShouldSerializeNewVmails()
        {
            return __pbn__NewVmails != null;
        }

        public void ResetNewVmails()
        {
            __pbn__NewVmails = null;
        }

        private int? __pbn__NewVmails;

        [ProtoMember(54)]
        public bool VmailEnabled
        {
            get { return __pbn__VmailEnabled.GetValueOrDefault(); }
            set { __pbn__VmailEnabled = value; }
        }

        public bool ShouldSerializeVmailEnabled()
        {
            return __pbn__VmailEnabled != null;
        }

        public void ResetVmailEnabled()
        {
            __pbn__VmailEnabled = null;
        }

        private bool? __pbn__VmailEnabled;

        /// <summary>
        /// Implemented explicitly, so the extension store is reached only through an IExtensible
        /// reference, which is how protobuf-net uses it.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            // Passed by ref so the helper can store a newly created extension object back into the
            // field when createIfMissing is true. With false and no store yet, the helper does not
            // create one.
            return Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }
}
