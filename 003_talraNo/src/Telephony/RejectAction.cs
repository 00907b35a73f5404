namespace _talraNo.Telephony;

/// <summary>
/// Values used in rejection of incoming call
/// </summary>
public enum RejectAction
{
    /// <summary>
    /// Terminate is zero and so the default. Drop uses null for no reject action.
    /// </summary>
    Terminate,
    Busy,
    NoAnswer
}
