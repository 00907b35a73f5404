using _talraNo.Telephony.Core;

namespace _talraNo.Data.Dialer;

/// <summary>
/// Cancel and Commit end an action; the rest start one of the dialer modes.
/// </summary>
public enum DialerAction
{
    AddCall,
    Dtmf,
    AttTransfer,
    Transfer,
    Conference,
    Cancel,
    Commit
}
