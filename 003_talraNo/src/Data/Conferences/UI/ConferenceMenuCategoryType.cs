namespace _talraNo.Data.Conferences.UI;

/// <summary>
/// Indicates the active category in the conference menu sidebar.
/// </summary>
public enum ConferenceMenuCategoryType
{
    /// <summary>
    /// Quick Meeting category.
    /// </summary>
    QuickMeeting = 1,
    
    /// <summary>
    /// New Conference category.
    /// </summary>
    NewConference,
    
    /// <summary>
    /// Scheduled Conferences category.
    /// </summary>
    ScheduledConferences,
    
    /// <summary>
    /// Webinar category.
    /// </summary>
    Webinar,
}
