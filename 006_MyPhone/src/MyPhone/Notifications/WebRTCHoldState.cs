/*
 * Hold states of a WebRTC call run 0 to 3, and WebRTCHoldStateNOHOLD is 0, the default.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum WebRTCHoldState
    {
        [global::ProtoBuf.ProtoEnum(Name = @"WebRTCHoldState_NOHOLD")]
        WebRTCHoldStateNOHOLD = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"WebRTCHoldState_HELD")]
        WebRTCHoldStateHELD = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"WebRTCHoldState_HOLD")]
        WebRTCHoldStateHOLD = 2,
        /// <summary>
        /// BOTH is 3, which is HELD (1) ORed with HOLD (2).
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"WebRTCHoldState_BOTH")]
        WebRTCHoldStateBOTH = 3
    }
}
