namespace _talraNo.Telephony.Core;

public record BargeInInitData(string SipDailogInfo, BargeInMode Mode)
{
    /// <summary>
    /// Explicit init property replaces the positional one; with-expressions can still change it.
    /// </summary>
    public string SipDailogInfo { get; init; } = SipDailogInfo;
    public BargeInMode Mode { get; init; } = Mode;
}
