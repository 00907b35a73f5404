namespace _talraNo.Telephony;

/// <summary>
/// OnHoldAndHeld is its own state, so checks for either hold must include it.
/// </summary>
public enum CallStatus
{
    Initialization,
    Dialing,
    Ringing,
    Activation,
    Active,
    Transferring,
    OnHold,
    Held,
    OnHoldAndHeld,
    Disconnected
}
