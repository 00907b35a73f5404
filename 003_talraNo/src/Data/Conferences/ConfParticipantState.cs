namespace _talraNo.Data.Conferences;

/// <summary>
/// Action flags for one participant. CanDelete is always false for items built by
/// ConfParticipantItem.
/// </summary>
public record ConfParticipantState(
    bool IsActive,
    bool CanJoin,
    bool IsJoined,
    bool CanDrop,
    bool CanMute,
    bool IsMuted,
    bool CanDial,
    bool CanDelete)
{
    /// <summary>
    /// All flags are false, so no action is offered.
    /// </summary>
    public static readonly ConfParticipantState Default = new(
        IsActive: default,
        CanJoin: default,
        IsJoined: default,
        CanDrop: default,
        CanMute: default,
        IsMuted: default,
        CanDial: default,
        CanDelete: default);
}
