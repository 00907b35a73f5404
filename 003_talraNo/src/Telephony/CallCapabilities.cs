/*
 * Holds, as an immutable record, which actions a call currently allows, as twelve flags plus one
 * conference action.
 */
namespace _talraNo.Telephony;

public sealed record CallCapabilities(
    bool CanToggleMute,
    bool CanToggleHold,
    bool CanSendDtmf,
    bool CanTransfer,
    bool CanAttTransfer,
    bool HasCallToMerge,
    bool CanMergeCalls,
    bool CanControlRecord,
    bool IsRecordActive,
    AllowedConfAction AllowedConfAction,
    bool CanDivert,
    bool CanDivertToSharedParking,
    bool CanAnswer)
{
    /// <summary>
    /// Every flag is false and the conference action is None, so it serves as a permit-nothing
    /// default.
    /// </summary>
    public static readonly CallCapabilities Empty = new(false, false, false, false, false, false, false,
        false, false, AllowedConfAction.None, false, false, false);
}
