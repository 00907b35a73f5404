namespace _talraNo.Data.Conferences;

/// <summary>
/// Identifiers compare by their integer Value alone.
/// </summary>
public record struct ConferenceId(int Value) : IComparable, IComparable<ConferenceId>
{
    public readonly int CompareTo(ConferenceId other) => Value.CompareTo(other.Value);

    /// <summary>
    /// Any object that is not a ConferenceId, null included, sorts before this one.
    /// </summary>
    public readonly int CompareTo(object obj) => obj is ConferenceId id ? CompareTo(id) : -1;
}
