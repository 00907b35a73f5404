/*
 * Record pairing an overriding destination type with a name string.
 */
namespace _talraNo.Data.OverrideOfficeHours.UI;

public record OverridingDestinationItem(OverridingDestinationType Type, string Name);
