namespace _talraNo.Telephony.Core;

/// <summary>
/// Snapshot of one call's status, recovery, mute and transfer flags.
/// </summary>
public record CallState(CallStatus Status, bool IsRecovering, bool IsMuted, bool IsTransferring);
