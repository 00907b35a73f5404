namespace _talraNo.Data.Conferences;

/// <summary>
/// Input for creating or scheduling a conference; the schedule times only apply when it is
/// scheduled.
/// </summary>
public sealed record CreateConfRequest(
    bool IsVideo,
    ConferencePin Pin,
    string Description, string Name,
    IEnumerable<SelectedParticipant> Participants,
    IEnumerable<string> Moderators,
    IEnumerable<string> Emails,
    bool DisableUserInteractions,
    CalendarType CalendarType,
    DateTimeOffset StartTime,
    DateTimeOffset EndTime,
    string ExternalConfNumber);
