namespace _talraNo.Data.OverrideOfficeHours.UI;

/// <summary>
/// Pairs a destination type with the name shown for it in the picker.
/// </summary>
public record OverridingDestinationItem(OverridingDestinationType Type, string Name);
