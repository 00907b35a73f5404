namespace _talraNo.Data.Conferences.UI
{
    /// <summary>
    /// Numbering starts at 1, so zero is not a valid category.
    /// </summary>
    public enum ConferenceMenuCategoryType
    {
        QuickMeeting = 1,
        NewConference = 2,
        ScheduledConferences = 3,
        Webinar = 4
    }
}
