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
        BothConnections = 3
    }
}
