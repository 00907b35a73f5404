/*
 * Ways to reject a call run 0 to 2. RATerminate is 0, so an unset action reads as terminate.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum RejectAction
    {
        [global::ProtoBuf.ProtoEnum(Name = @"RA_Terminate")]
        RATerminate = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"RA_Busy")]
        RABusy = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"RA_NoAnswer")]
        RANoAnswer = 2
    }
}
