namespace _talraNo.Data.Panel;

/// <summary>
/// Identifies a call by id plus an optional Dn.
/// </summary>
public record struct ACallId(int CallId, string? Dn)
{
    /// <summary>
    /// Sentinel with CallId 0 and a null Dn.
    /// </summary>
    public static readonly ACallId Empty = new(default, default);
}
