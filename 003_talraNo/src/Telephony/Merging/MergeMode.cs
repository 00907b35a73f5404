namespace _talraNo.Telephony.Merging;

/// <summary>
/// Both calls default to null; Default therefore means no attendant transfer and no consultative
/// conference.
/// </summary>
public sealed record MergeMode(ICall? AttendantTransferCall = null, ICall? ConsultativeConferenceCall = null)
{
    /// <summary>
    /// Shared instance is immutable, so reusing it across callers cannot leak changes.
    /// </summary>
    public static readonly MergeMode Default = new();
}
