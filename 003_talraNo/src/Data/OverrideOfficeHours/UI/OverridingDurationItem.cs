/*
 * Record pairing an overriding duration type with a name string.
 */
namespace _talraNo.Data.OverrideOfficeHours.UI;

public record OverridingDurationItem(OverridingDurationType Type, string Name);
