/*
 * Contact option flags take one bit each from 1 to 8. Together all four give 15, and 0 names none
 * of them.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum ContactOptionMask
    {
        [global::ProtoBuf.ProtoEnum(Name = @"CO_BRIVOLIA")]
        Co3cx = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"CO_CRM")]
        CoCrm = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"CO_M365")]
        CoM365 = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"CO_GOOGLE")]
        CoGoogle = 8
    }
}
