namespace _talraNo.Telephony.Core;

/// <summary>
/// Snapshot of one call's status, recovery and mute flags.
/// </summary>
public record CallState(CallStatus Status, bool IsRecovering, bool IsMuted);
