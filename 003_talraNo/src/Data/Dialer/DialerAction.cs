/*
 * Dialer commands; AddCall is 0 here but 2 in DialerMode, so map the two enums by name.
 */
namespace _talraNo.Data.Dialer;
public enum DialerAction
{
    AddCall,
    Dtmf,
    AttTransfer,
    Transfer,
    DirectConference,
    ConsultativeConference,

    PerformAllowedConferenceAction,

    Cancel,
    Commit,
    Conference
}
