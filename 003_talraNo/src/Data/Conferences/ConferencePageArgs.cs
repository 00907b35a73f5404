namespace _talraNo.Data.Conferences;

/// <summary>
/// Carries the profile GUID, conference id, schedule id and PIN needed to open a conference page.
/// </summary>
public record ConferencePageArgs(
    string ProfileGuid,
    ConferenceId ConfId,
    ScheduleId ScheduleId,
    ConferencePin Pin);
