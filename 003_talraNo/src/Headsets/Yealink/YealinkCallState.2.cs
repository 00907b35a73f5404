namespace _talraNo.Headsets.Yealink;

/// <summary>
/// The Yealink Headset States (Idle, Active, Hold, Incoming, Dialing, and Alerting) are directly connected to the Yealink Headset buttons. 
/// </summary>
public enum YealinkCallState // CallState
{
    /// <summary>
    /// Idle is zero, so it is the default state.
    /// </summary>
    Idle, 
    Active,
    Hold,
    Incoming,
    Dialing,
    RingBack
}
