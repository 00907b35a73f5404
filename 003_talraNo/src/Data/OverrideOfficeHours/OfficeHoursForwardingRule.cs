using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.OverrideOfficeHours.UI;

namespace _talraNo.Data.OverrideOfficeHours;

/// <summary>
/// CustomDestination defaults to null when the mode needs no custom target.
/// </summary>
public record OfficeHoursForwardingRule(int GroupId, OverridingDurationType Duration, OverridingModeType ModeType,
    ICustomDestination? CustomDestination = null);
