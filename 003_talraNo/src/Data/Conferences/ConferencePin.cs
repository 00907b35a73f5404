namespace _talraNo.Data.Conferences;

/// <summary>
/// Typed wrapper that keeps conference PINs apart from other strings.
/// </summary>
public record struct ConferencePin(string Value);
