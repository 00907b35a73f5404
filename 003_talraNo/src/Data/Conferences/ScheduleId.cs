namespace _talraNo.Data.Conferences;

/// <summary>
/// Typed wrapper that keeps schedule ids apart from other integers.
/// </summary>
public record struct ScheduleId(int Value);
