/*
 * A protobuf-net message describing a web meeting's state, using field numbers 1 to 14 and 16 to
 * 28. It holds an update action, an id, a start time, a duration, texts, an organizer and a
 * participant list, a role, a type, dial-in details, media flags and calendar settings. Scalars
 * and strings use a nullable backing field: the getter supplies a default, and the matching
 * ShouldSerialize method lets the serializer skip members never set. Five enum members fall back
 * to a named member given in both the getter and the DefaultValue attribute. The two nested
 * messages are plain auto-properties without that pattern.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class WebMeetingState : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// When unset, Action reads as NoUpdates and is not written; an explicit Action = NoUpdates
        /// is written, so field 1 appears only after an assignment. The getter fallback and the
        /// DefaultValue attribute name the same member and must change together.
        /// </summary>
        private ActionType? __pbn__Action;
        [global::ProtoBuf.ProtoMemberAttribute(1)]
        [global::System.ComponentModel.DefaultValueAttribute(ActionType.NoUpdates)]
        public ActionType Action
        {
            get { return __pbn__Action ?? ActionType.NoUpdates; }
            set { __pbn__Action = value; }
        }
        /// <summary>
        /// protobuf-net calls this by its name pattern before writing field 1; returning false
        /// skips the field.
        /// </summary>
        public bool ShouldSerializeAction() { return __pbn__Action != null; }
        public void ResetAction() { __pbn__Action = null; }

        /// <summary>
        /// The getter returns 0 both for an unset id and for one set to 0; ShouldSerializeId
        /// separates the two.
        /// </summary>
        private int? __pbn__Id;
        [global::ProtoBuf.ProtoMemberAttribute(2)]
        public int Id
        {
            get { return __pbn__Id ?? default(int); }
            set { __pbn__Id = value; }
        }
        public bool ShouldSerializeId() { return __pbn__Id != null; }
        public void ResetId() { __pbn__Id = null; }

        /// <summary>
        /// The start time travels as text; nothing here parses it or checks that it is UTC.
        /// </summary>
        private string __pbn__StartAtUTC;
        [global::ProtoBuf.ProtoMemberAttribute(3)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string StartAtUTC
        {
            get { return __pbn__StartAtUTC ?? ""; }
            set { __pbn__StartAtUTC = value; }
        }
        public bool ShouldSerializeStartAtUTC() { return __pbn__StartAtUTC != null; }
        public void ResetStartAtUTC() { __pbn__StartAtUTC = null; }

        /// <summary>
        /// Duration is a plain int, with no unit or range enforced in this class.
        /// </summary>
        private int? __pbn__Duration;
        [global::ProtoBuf.ProtoMemberAttribute(4)]
        public int Duration
        {
            get { return __pbn__Duration ?? default(int); }
            set { __pbn__Duration = value; }
        }
        public bool ShouldSerializeDuration() { return __pbn__Duration != null; }
        public void ResetDuration() { __pbn__Duration = null; }

        /// <summary>
        /// Name and Description are independent optional strings; each reads as "" when unset.
        /// </summary>
        private string __pbn__Name;
        [global::ProtoBuf.ProtoMemberAttribute(5)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string Name
        {
            get { return __pbn__Name ?? ""; }
            set { __pbn__Name = value; }
        }
        public bool ShouldSerializeName() { return __pbn__Name != null; }
        public void ResetName() { __pbn__Name = null; }

        private string __pbn__Description;
        [global::ProtoBuf.ProtoMemberAttribute(6)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string Description
        {
            get { return __pbn__Description ?? ""; }
            set { __pbn__Description = value; }
        }
        public bool ShouldSerializeDescription() { return __pbn__Description != null; }
        public void ResetDescription() { __pbn__Description = null; }
        /// <summary>
        /// A nested message without the nullable pattern: null means absent, and the property stays
        /// null when field 7 is not received, so callers must check for null before use.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(7)]
        public WebMeetingParticipant Organizer { get; set; }

        private bool? __pbn__HideParticipants;
        [global::ProtoBuf.ProtoMemberAttribute(8)]
        public bool HideParticipants
        {
            get { return __pbn__HideParticipants ?? default(bool); }
            set { __pbn__HideParticipants = value; }
        }
        public bool ShouldSerializeHideParticipants() { return __pbn__HideParticipants != null; }
        public void ResetHideParticipants() { __pbn__HideParticipants = null; }

        private bool? __pbn__ForceModerator;
        [global::ProtoBuf.ProtoMemberAttribute(9)]
        public bool ForceModerator
        {
            get { return __pbn__ForceModerator ?? default(bool); }
            set { __pbn__ForceModerator = value; }
        }
        public bool ShouldSerializeForceModerator() { return __pbn__ForceModerator != null; }
        public void ResetForceModerator() { __pbn__ForceModerator = null; }

        private bool? __pbn__CanChangeMedia;
        [global::ProtoBuf.ProtoMemberAttribute(10)]
        public bool CanChangeMedia
        {
            get { return __pbn__CanChangeMedia ?? default(bool); }
            set { __pbn__CanChangeMedia = value; }
        }
        public bool ShouldSerializeCanChangeMedia() { return __pbn__CanChangeMedia != null; }
        public void ResetCanChangeMedia() { __pbn__CanChangeMedia = null; }

        /// <summary>
        /// A false NeedOrganizer is written only if it was assigned; unset and false read the same.
        /// </summary>
        private bool? __pbn__NeedOrganizer;
        [global::ProtoBuf.ProtoMemberAttribute(11)]
        public bool NeedOrganizer
        {
            get { return __pbn__NeedOrganizer ?? default(bool); }
            set { __pbn__NeedOrganizer = value; }
        }
        public bool ShouldSerializeNeedOrganizer() { return __pbn__NeedOrganizer != null; }
        public void ResetNeedOrganizer() { __pbn__NeedOrganizer = null; }

        /// <summary>
        /// Marked Obsolete, so C# code that uses it is flagged at build time, yet it is still
        /// serialized as field 12 whenever it is set.
        /// </summary>
        private string __pbn__PreferredMCU;
        [global::ProtoBuf.ProtoMemberAttribute(12)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        [global::System.Obsolete]
        public string PreferredMCU
        {
            get { return __pbn__PreferredMCU ?? ""; }
            set { __pbn__PreferredMCU = value; }
        }
        public bool ShouldSerializePreferredMCU() { return __pbn__PreferredMCU != null; }
        public void ResetPreferredMCU() { __pbn__PreferredMCU = null; }
        /// <summary>
        /// Follows the same null rule as Organizer: a missing field 13 leaves Participants null.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(13)]
        public WebMeetingParticipants Participants { get; set; }

        /// <summary>
        /// An unset role reads as Organizer, so a caller that checks UserRole sees Organizer even
        /// though nothing was sent; ShouldSerializeUserRole shows whether the role was actually
        /// set.
        /// </summary>
        private WebMeetingRole? __pbn__UserRole;
        [global::ProtoBuf.ProtoMemberAttribute(14)]
        [global::System.ComponentModel.DefaultValueAttribute(WebMeetingRole.Organizer)]
        public WebMeetingRole UserRole
        {
            get { return __pbn__UserRole ?? WebMeetingRole.Organizer; }
            set { __pbn__UserRole = value; }
        }
        public bool ShouldSerializeUserRole() { return __pbn__UserRole != null; }
        /// <summary>
        /// Resetting makes the getter return Organizer again and removes field 14 from the output.
        /// </summary>
        public void ResetUserRole() { __pbn__UserRole = null; }

        /// <summary>
        /// Field 15 is not declared in this contract, so Type is number 16; a field 15 arriving on
        /// the wire maps to no property and goes to the extension store.
        /// </summary>
        private MeetingType? __pbn__Type;
        [global::ProtoBuf.ProtoMemberAttribute(16)]
        [global::System.ComponentModel.DefaultValueAttribute(MeetingType.AudioConference)]
        public MeetingType Type
        {
            get { return __pbn__Type ?? MeetingType.AudioConference; }
            set { __pbn__Type = value; }
        }
        public bool ShouldSerializeType() { return __pbn__Type != null; }
        public void ResetType() { __pbn__Type = null; }

        /// <summary>
        /// The pin and the dial-in number are kept as strings, so leading zeros and symbols survive
        /// unchanged.
        /// </summary>
        private string __pbn__Pin;
        [global::ProtoBuf.ProtoMemberAttribute(17)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string Pin
        {
            get { return __pbn__Pin ?? ""; }
            set { __pbn__Pin = value; }
        }
        public bool ShouldSerializePin() { return __pbn__Pin != null; }
        public void ResetPin() { __pbn__Pin = null; }

        private string __pbn__NumberToCall;
        [global::ProtoBuf.ProtoMemberAttribute(18)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string NumberToCall
        {
            get { return __pbn__NumberToCall ?? ""; }
            set { __pbn__NumberToCall = value; }
        }
        public bool ShouldSerializeNumberToCall() { return __pbn__NumberToCall != null; }
        public void ResetNumberToCall() { __pbn__NumberToCall = null; }

        private bool? __pbn__DisableUserInteractions;
        [global::ProtoBuf.ProtoMemberAttribute(19)]
        public bool DisableUserInteractions
        {
            get { return __pbn__DisableUserInteractions ?? default(bool); }
            set { __pbn__DisableUserInteractions = value; }
        }
        public bool ShouldSerializeDisableUserInteractions() { return __pbn__DisableUserInteractions != null; }
        public void ResetDisableUserInteractions() { __pbn__DisableUserInteractions = null; }

        /// <summary>
        /// BitrateData, BitrateVideo and VideoFormat are all Obsolete, yet they are still read and
        /// written as fields 20 to 22, so setting them still changes the output.
        /// </summary>
        private int? __pbn__BitrateData;
        [global::ProtoBuf.ProtoMemberAttribute(20)]
        [global::System.Obsolete]
        public int BitrateData
        {
            get { return __pbn__BitrateData ?? default(int); }
            set { __pbn__BitrateData = value; }
        }
        public bool ShouldSerializeBitrateData() { return __pbn__BitrateData != null; }
        public void ResetBitrateData() { __pbn__BitrateData = null; }

        private int? __pbn__BitrateVideo;
        [global::ProtoBuf.ProtoMemberAttribute(21)]
        [global::System.Obsolete]
        public int BitrateVideo
        {
            get { return __pbn__BitrateVideo ?? default(int); }
            set { __pbn__BitrateVideo = value; }
        }
        public bool ShouldSerializeBitrateVideo() { return __pbn__BitrateVideo != null; }
        public void ResetBitrateVideo() { __pbn__BitrateVideo = null; }

        private string __pbn__VideoFormat;
        [global::ProtoBuf.ProtoMemberAttribute(22)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        [global::System.Obsolete]
        public string VideoFormat
        {
            get { return __pbn__VideoFormat ?? ""; }
            set { __pbn__VideoFormat = value; }
        }
        public bool ShouldSerializeVideoFormat() { return __pbn__VideoFormat != null; }
        public void ResetVideoFormat() { __pbn__VideoFormat = null; }

        /// <summary>
        /// Has the same member name as in RequestWebMeetingPrivateRoom, but is numbered 23 here
        /// instead of 3.
        /// </summary>
        private string __pbn__ParticipantsProperties;
        [global::ProtoBuf.ProtoMemberAttribute(23)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string ParticipantsProperties
        {
            get { return __pbn__ParticipantsProperties ?? ""; }
            set { __pbn__ParticipantsProperties = value; }
        }
        public bool ShouldSerializeParticipantsProperties() { return __pbn__ParticipantsProperties != null; }
        public void ResetParticipantsProperties() { __pbn__ParticipantsProperties = null; }

        /// <summary>
        /// IsPrivateRoom is an ordinary flag; nothing in this class ties it to the private room
        /// request or response types.
        /// </summary>
        private bool? __pbn__IsPrivateRoom;
        [global::ProtoBuf.ProtoMemberAttribute(24)]
        public bool IsPrivateRoom
        {
            get { return __pbn__IsPrivateRoom ?? default(bool); }
            set { __pbn__IsPrivateRoom = value; }
        }
        public bool ShouldSerializeIsPrivateRoom() { return __pbn__IsPrivateRoom != null; }
        public void ResetIsPrivateRoom() { __pbn__IsPrivateRoom = null; }

        /// <summary>
        /// The email body is stored as given, with no size limit in this class.
        /// </summary>
        private string __pbn__EmailBody;
        [global::ProtoBuf.ProtoMemberAttribute(25)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string EmailBody
        {
            get { return __pbn__EmailBody ?? ""; }
            set { __pbn__EmailBody = value; }
        }
        public bool ShouldSerializeEmailBody() { return __pbn__EmailBody != null; }
        public void ResetEmailBody() { __pbn__EmailBody = null; }

        /// <summary>
        /// An unset profile reads as Webmeeting and is omitted from the output; ResetMeetingProfile
        /// returns it to that state.
        /// </summary>
        private WebMeetingProfile? __pbn__MeetingProfile;
        [global::ProtoBuf.ProtoMemberAttribute(26)]
        [global::System.ComponentModel.DefaultValueAttribute(WebMeetingProfile.Webmeeting)]
        public WebMeetingProfile MeetingProfile
        {
            get { return __pbn__MeetingProfile ?? WebMeetingProfile.Webmeeting; }
            set { __pbn__MeetingProfile = value; }
        }
        public bool ShouldSerializeMeetingProfile() { return __pbn__MeetingProfile != null; }
        public void ResetMeetingProfile() { __pbn__MeetingProfile = null; }

        /// <summary>
        /// An unset calendar type reads as NoService; only an assigned value, even NoService
        /// itself, makes field 27 appear in the output.
        /// </summary>
        private CalendarServiceType? __pbn__CalendarType;
        [global::ProtoBuf.ProtoMemberAttribute(27)]
        [global::System.ComponentModel.DefaultValueAttribute(CalendarServiceType.NoService)]
        public CalendarServiceType CalendarType
        {
            get { return __pbn__CalendarType ?? CalendarServiceType.NoService; }
            set { __pbn__CalendarType = value; }
        }
        public bool ShouldSerializeCalendarType() { return __pbn__CalendarType != null; }
        public void ResetCalendarType() { __pbn__CalendarType = null; }

        /// <summary>
        /// JoinLink is separate from the OpenLink fields of the private room messages; no code in
        /// this class links the two.
        /// </summary>
        private string __pbn__JoinLink;
        [global::ProtoBuf.ProtoMemberAttribute(28)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string JoinLink
        {
            get { return __pbn__JoinLink ?? ""; }
            set { __pbn__JoinLink = value; }
        }
        public bool ShouldSerializeJoinLink() { return __pbn__JoinLink != null; }
        public void ResetJoinLink() { __pbn__JoinLink = null; }

        /// <summary>
        /// Holds received fields whose numbers are not declared here, such as 15 or anything above
        /// 28, and writes them back out on serialization; the store is created only when
        /// createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
