namespace _talraNo.Telephony;

/// <summary>
/// Passed to ILocalConnectionService.BargeIn. Values are implicit, so order matters.
/// </summary>
public enum BargeInMode
{
    BargeIn,
    Listen,
    Whisper
}
