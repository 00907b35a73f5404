/*
 * SDP negotiation states of a WebRTC endpoint run 0 to 10. The zero default is WRTCTerminate,
 * while WRTCInitial is 10.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    [global::ProtoBuf.ProtoContract()]
    public enum WebRTCEndpointSDPState
    {
        WRTCTerminate = 0,
        WRTCOffer = 1,
        WRTCAnswer = 2,
        WRTCConfirm = 3,
        WRTCRequestForOffer = 4,
        WRTCReject = 5,
        WRTCProcessingOffer = 6,
        WRTCPreparingOffer = 7,
        WRTCAnswerProvided = 8,
        WRTCConfirmed = 9,
        WRTCInitial = 10
    }
}
