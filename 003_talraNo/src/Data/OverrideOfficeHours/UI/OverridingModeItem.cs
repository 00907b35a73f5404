/*
 * Record pairing an overriding mode type with a name string.
 */
using _talraNo.Data.Network.MyPhone.State;

namespace _talraNo.Data.OverrideOfficeHours.UI;

public record OverridingModeItem(OverridingModeType Type, string Name);
