namespace _talraNo.Data.Conferences;

/// <summary>
/// Value equality over both ids pairs a live participant with a scheduled one.
/// </summary>
public record ParticipantItemId(
    ConfParticipantId ParticipantId,
    string            ScheduleParticipantId);
