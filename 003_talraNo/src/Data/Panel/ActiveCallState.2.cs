namespace _talraNo.Data.Panel;

/// <summary>
/// The desktop app also had a <see cref="DimState"/>, responsible for toggling the DIM part
/// of a connection tile when the connection is in a holding & transferring in the other agent states
/// 
/// This is not part of the ActiveCallState as only multi-party conference calls can have it
/// instead of mutually exclusive cross-agent call states
/// </summary>
public enum ActiveCallState
{
    /// <summary>
    /// UnknownState is first, so it is the default value of an unset field.
    /// </summary>
    UnknownState,
    Ringing,
    Dialing,
    Connected,
    Connecting,
    Breached,
    WaitingInQueue
}
