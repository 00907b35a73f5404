/*
 * Carries a participant name and a meeting row id as a protobuf-net contract; each field stays
 * unset, and is left off the wire, until it is assigned.
 */
namespace MyPhone.Notifications
{
    /// <summary>
    /// Invites the organizer back into a web meeting.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public partial class RequestWmReinviteOrganizer : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds any fields read from the wire that match no member here, so they survive being
        /// deserialized and written back out.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ParticipantName
        {
            get => __pbn__ParticipantName ?? "";
            set => __pbn__ParticipantName = value;
        }
        public bool ShouldSerializeParticipantName() => __pbn__ParticipantName != null;
        public void ResetParticipantName() => __pbn__ParticipantName = null;
        /// <summary>
        /// Null means unset: the getter then gives an empty string and
        /// ShouldSerializeParticipantName returns false, so an explicitly assigned empty string is
        /// still sent as field 1.
        /// </summary>
        private string __pbn__ParticipantName;

        [global::ProtoBuf.ProtoMember(2)]
        public int MeetingRowId
        {
            get => __pbn__MeetingRowId ?? default;
            set => __pbn__MeetingRowId = value;
        }
        public bool ShouldSerializeMeetingRowId() => __pbn__MeetingRowId != null;
        public void ResetMeetingRowId() => __pbn__MeetingRowId = null;
        private int? __pbn__MeetingRowId;
    }
}
