namespace _talraNo.Data.OverrideOfficeHours.UI
{
    /// <summary>
    /// Pairs a duration type with the name shown for it in the picker.
    /// </summary>
    public record OverridingDurationItem(OverridingDurationType Type, string Name);
}
