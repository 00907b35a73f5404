using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Models;

namespace _talraNo.Data.CallForwarding.UI.Models;

public sealed record CallForwardingSelectedDestinationInfo(CallForwardingDestinationType Type, CallForwardingDestinationSettingsInfo? SettingsInfo)
{
    /// <summary>
    /// A missing settings info counts as a mismatch, so callers treat it as unmatched.
    /// </summary>
    public bool IsNotMatchedWithSelectedDestination()
    {
        return SettingsInfo is null ||
               SettingsInfo.DestinationType != Type;
    }

    /// <summary>
    /// Also true when settings info is null, whatever the selected type is.
    /// </summary>
    public bool IsNotSystemExtension()
    {
        return SettingsInfo is null ||
               Type != CallForwardingDestinationType.SystemExtension;
    }
}
