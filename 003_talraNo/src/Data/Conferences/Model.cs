namespace _talraNo.Data.Conferences;

public record struct ConfParticipantId(int Value)
{
    /// <summary>
    /// Dummy uses -1 as its value, so real participant ids are expected to differ from -1.
    /// </summary>
    public static readonly ConfParticipantId Dummy = new(-1);
}

public record ConfParticipant(
    ConfParticipantId Id,
    string? DisplayName,
    string Number,
    ConfParticipantStatus Status,
    bool IsMe
);
