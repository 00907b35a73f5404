namespace _talraNo.Data.Statuses.UI.Enums
{
    /// <summary>
    /// Starts at 1 and runs from shortest to longest.
    /// </summary>
    public enum TemporaryStatusDurationType
    {
        FifteenMinutes = 1,
        ThirtyMinutes = 2,
        OneHour = 3,
        TwoHours = 4,
        TwelveHours = 5,
        OneDay = 6,
        TwoDays = 7,
        OneWeek = 8,
    }
}
