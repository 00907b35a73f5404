/*
 * A protobuf-net request describing a private meeting room, numbered 1 to 14. It carries a title,
 * organizer and participant property strings, moderation and media flags, two bitrates, a video
 * format, a participant name, click-to-call, an organizer key, a link and a row id. Every member
 * uses the same pattern: a nullable backing field, a getter that substitutes "", false or 0 when
 * unset, a ShouldSerialize method the serializer consults to skip unset members, and a Reset
 * method that returns the member to unset. Unknown fields land in the extension store.
 */
using System.ComponentModel;
using ProtoBuf;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContractAttribute()]
    public class RequestWebMeetingPrivateRoom : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null means unset, so reading MeetingTitle then gives "" and ShouldSerializeMeetingTitle
        /// returns false, which leaves field 1 out. Assigning "" explicitly makes the field be
        /// written as an empty string.
        /// </summary>
        private string __pbn__MeetingTitle;
        [global::ProtoBuf.ProtoMemberAttribute(1)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string MeetingTitle
        {
            get { return __pbn__MeetingTitle ?? ""; }
            set { __pbn__MeetingTitle = value; }
        }
        public bool ShouldSerializeMeetingTitle() { return __pbn__MeetingTitle != null; }
        /// <summary>
        /// Calling Reset, not assigning "", is how field 1 is removed from the next serialized
        /// output.
        /// </summary>
        public void ResetMeetingTitle() { __pbn__MeetingTitle = null; }

        /// <summary>
        /// Carries properties as one opaque string; no parsing or format check happens in this
        /// class.
        /// </summary>
        private string __pbn__OrganizerProperties;
        [global::ProtoBuf.ProtoMemberAttribute(2)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string OrganizerProperties
        {
            get { return __pbn__OrganizerProperties ?? ""; }
            set { __pbn__OrganizerProperties = value; }
        }
        /// <summary>
        /// protobuf-net finds this by its name pattern and calls it before writing field 2;
        /// returning false skips the member entirely.
        /// </summary>
        public bool ShouldSerializeOrganizerProperties() { return __pbn__OrganizerProperties != null; }
        public void ResetOrganizerProperties() { __pbn__OrganizerProperties = null; }

        private string __pbn__ParticipantsProperties;
        [global::ProtoBuf.ProtoMemberAttribute(3)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string ParticipantsProperties
        {
            get { return __pbn__ParticipantsProperties ?? ""; }
            set { __pbn__ParticipantsProperties = value; }
        }
        public bool ShouldSerializeParticipantsProperties() { return __pbn__ParticipantsProperties != null; }
        public void ResetParticipantsProperties() { __pbn__ParticipantsProperties = null; }

        /// <summary>
        /// Booleans follow the nullable pattern. A false set on purpose is written as field 4 with
        /// value false, while an unset flag is omitted, and a reader of the message sees false in
        /// both cases.
        /// </summary>
        private bool? __pbn__HideParticipants;
        [global::ProtoBuf.ProtoMemberAttribute(4)]
        public bool HideParticipants
        {
            get { return __pbn__HideParticipants ?? default(bool); }
            set { __pbn__HideParticipants = value; }
        }
        public bool ShouldSerializeHideParticipants() { return __pbn__HideParticipants != null; }
        public void ResetHideParticipants() { __pbn__HideParticipants = null; }

        private bool? __pbn__ForceModerator;
        [global::ProtoBuf.ProtoMemberAttribute(5)]
        public bool ForceModerator
        {
            get { return __pbn__ForceModerator ?? default(bool); }
            set { __pbn__ForceModerator = value; }
        }
        public bool ShouldSerializeForceModerator() { return __pbn__ForceModerator != null; }
        public void ResetForceModerator() { __pbn__ForceModerator = null; }

        private bool? __pbn__CanChangeMedia;
        [global::ProtoBuf.ProtoMemberAttribute(6)]
        public bool CanChangeMedia
        {
            get { return __pbn__CanChangeMedia ?? default(bool); }
            set { __pbn__CanChangeMedia = value; }
        }
        public bool ShouldSerializeCanChangeMedia() { return __pbn__CanChangeMedia != null; }
        public void ResetCanChangeMedia() { __pbn__CanChangeMedia = null; }

        /// <summary>
        /// No range or unit is enforced; any int is stored and written as given, and a negative
        /// value takes ten bytes on the wire as a plain int32 varint.
        /// </summary>
        private int? __pbn__BitrateData;
        [global::ProtoBuf.ProtoMemberAttribute(7)]
        public int BitrateData
        {
            get { return __pbn__BitrateData ?? default(int); }
            set { __pbn__BitrateData = value; }
        }
        public bool ShouldSerializeBitrateData() { return __pbn__BitrateData != null; }
        public void ResetBitrateData() { __pbn__BitrateData = null; }

        private int? __pbn__BitrateVideo;
        [global::ProtoBuf.ProtoMemberAttribute(8)]
        public int BitrateVideo
        {
            get { return __pbn__BitrateVideo ?? default(int); }
            set { __pbn__BitrateVideo = value; }
        }
        public bool ShouldSerializeBitrateVideo() { return __pbn__BitrateVideo != null; }
        public void ResetBitrateVideo() { __pbn__BitrateVideo = null; }

        /// <summary>
        /// Free text, with no set of allowed formats checked here.
        /// </summary>
        private string __pbn__VideoFormat;
        [global::ProtoBuf.ProtoMemberAttribute(9)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string VideoFormat
        {
            get { return __pbn__VideoFormat ?? ""; }
            set { __pbn__VideoFormat = value; }
        }
        public bool ShouldSerializeVideoFormat() { return __pbn__VideoFormat != null; }
        public void ResetVideoFormat() { __pbn__VideoFormat = null; }

        private string __pbn__ParticipantName;
        [global::ProtoBuf.ProtoMemberAttribute(10)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string ParticipantName
        {
            get { return __pbn__ParticipantName ?? ""; }
            set { __pbn__ParticipantName = value; }
        }
        public bool ShouldSerializeParticipantName() { return __pbn__ParticipantName != null; }
        public void ResetParticipantName() { __pbn__ParticipantName = null; }

        private bool? __pbn__ClickToCall;
        [global::ProtoBuf.ProtoMemberAttribute(11)]
        public bool ClickToCall
        {
            get { return __pbn__ClickToCall ?? default(bool); }
            set { __pbn__ClickToCall = value; }
        }
        public bool ShouldSerializeClickToCall() { return __pbn__ClickToCall != null; }
        public void ResetClickToCall() { __pbn__ClickToCall = null; }

        private string __pbn__OrganizerKey;
        [global::ProtoBuf.ProtoMemberAttribute(12)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string OrganizerKey
        {
            get { return __pbn__OrganizerKey ?? ""; }
            set { __pbn__OrganizerKey = value; }
        }
        public bool ShouldSerializeOrganizerKey() { return __pbn__OrganizerKey != null; }
        public void ResetOrganizerKey() { __pbn__OrganizerKey = null; }

        /// <summary>
        /// Shares its member name with the response's field 1 but is numbered 13 here; the number,
        /// not the name, decides where the value lands on the wire.
        /// </summary>
        private string __pbn__OpenLink;
        [global::ProtoBuf.ProtoMemberAttribute(13)]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        public string OpenLink
        {
            get { return __pbn__OpenLink ?? ""; }
            set { __pbn__OpenLink = value; }
        }
        public bool ShouldSerializeOpenLink() { return __pbn__OpenLink != null; }
        public void ResetOpenLink() { __pbn__OpenLink = null; }

        /// <summary>
        /// A MeetingRowId of 0 looks the same through the getter as an unset id; use
        /// ShouldSerializeMeetingRowId to tell them apart.
        /// </summary>
        private int? __pbn__MeetingRowId;
        [global::ProtoBuf.ProtoMemberAttribute(14)]
        public int MeetingRowId
        {
            get { return __pbn__MeetingRowId ?? default(int); }
            set { __pbn__MeetingRowId = value; }
        }
        public bool ShouldSerializeMeetingRowId() { return __pbn__MeetingRowId != null; }
        public void ResetMeetingRowId() { __pbn__MeetingRowId = null; }

        /// <summary>
        /// Keeps received fields numbered outside 1 to 14, so reading a message and writing it back
        /// keeps them instead of dropping them.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
