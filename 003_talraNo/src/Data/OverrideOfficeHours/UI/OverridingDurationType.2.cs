namespace _talraNo.Data.OverrideOfficeHours.UI
{
    /// <summary>
    /// Numbering starts at 1 and runs from shortest to longest.
    /// </summary>
    public enum OverridingDurationType
    {
        FifteenMinutes = 1,
        ThirtyMinutes = 2,
        OneHour = 3,
        TwoHours = 4,
        TwelveHours = 5,
        OneDay = 6,
        TwoDays = 7,
        OneWeek = 8,
        TwoWeeks = 9,
        ThreeWeeks = 10,
        OneMonth = 11
    }
}
