using _talraNo.Data.Network.MyPhone.State;

namespace _talraNo.Data.OverrideOfficeHours.UI;

/// <summary>
/// Pairs an overriding mode with the name shown for it in the picker.
/// </summary>
public record OverridingModeItem(OverridingModeType Type, string Name);
