/*
 * Yealink call states 0 to 5; Idle is the zero default.
 */
namespace _talraNo.Headsets.Yealink;

public enum YealinkCallState
{
    Idle = 0,
    Active = 1,
    Hold = 2,
    Incoming = 3,  // allow accept
    Dialing = 4,
    RingBack = 5,
}
