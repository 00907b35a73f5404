namespace _talraNo.Data.Dialer
{
    /// <summary>
    /// NoCalls and InCall have no matching DialerAction, since they come from call state rather
    /// than a dialpad choice.
    /// </summary>
    public enum DialerMode
    {
        NoCalls,
        InCall,
        AddCall,
        Dtmf,
        AttTransfer,
        Transfer,
        Conference
    }
}
