namespace _talraNo.Data.OverrideOfficeHours.UI
{
    /// <summary>
    /// Numbering starts at 1; keep the values fixed.
    /// </summary>
    public enum OverridingDestinationType
    {
        RegularExtension = 1,
        SystemExtension = 2,
        SendBusy = 3,
        PlayAnnouncement = 4
    }
}
