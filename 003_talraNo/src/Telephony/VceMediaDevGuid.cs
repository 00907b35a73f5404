namespace _talraNo.Telephony;

/// <summary>
/// Record struct wrapper gives the raw string its own type; equality compares only Value.
/// </summary>
public record struct VceMediaDevGuid(string Value)
{
}
