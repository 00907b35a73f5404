namespace _talraNo.Telephony.Core;

/// <summary>
/// Explicit init properties keep positional construction while allowing with-expression copies with
/// changed values.
/// </summary>
public record PickupInitData(string SipPickupInfo, CallInitData CallInitData)
{
    public string SipPickupInfo { get; init; } = SipPickupInfo;
    public CallInitData CallInitData { get; init; } = CallInitData;
}
