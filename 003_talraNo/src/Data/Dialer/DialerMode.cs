namespace _talraNo.Data.Dialer;

/// <summary>
/// Dialer mode. Represents a state of dialer conditional logic.
/// </summary>
public enum DialerMode
{
    /// <summary>
    /// NoCalls is 0; casting DialerAction.Transfer, which is 3, into this type yields Dtmf.
    /// </summary>
    NoCalls,
    InCall,
    AddCall,
    Dtmf,

    AttTransfer,
    Transfer,
    DirectConference,
    ConsultativeConference,
    Conference
}
