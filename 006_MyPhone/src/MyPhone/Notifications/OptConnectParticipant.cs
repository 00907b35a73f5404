using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    /// <summary>
    /// Both connections is three, equal to this and other combined as bits.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum OptConnectParticipant
    {
        [global::ProtoBuf.ProtoEnum(Name = @"THIS_CONNECTION")]
        ThisConnection = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"OTHER_CONNECTION")]
        OtherConnection = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"BOTH_CONNECTIONS")]
        BothConnections = 3,
        /// <summary>How a private conference joins its calls: the first as the conference's own
        /// participant, the rest as ad hoc participants.</summary>
        [global::ProtoBuf.ProtoEnum(Name = @"CONFERENCE_PARTICIPANT")]
        ConferenceParticipant = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"ADHOC_CONFERENCE_PARTICIPANT")]
        AdHocConferenceParticipant = 5
    }
}
