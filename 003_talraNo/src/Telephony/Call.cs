/*
 * Immutable records describe a call: CallInfo holds the other party's number, the call's direction
 * and its resolved contact details, and CallCapabilities holds flags for which call controls are
 * currently available.
 */
using _talraNo.Telephony.Core;

namespace _talraNo.Telephony;

public sealed record CallInfo(
    Direction Direction,
    string Number,
    bool ContactResolved,
    string ResolvedName = "",
    string Facilities = "",
    string DisplayName = "",
    string Initials = "",
    string PicturePath = "",
    Uri? PictureUrl = null,
    bool IsCrmContact = false,
    Uri? CrmUrl = null,
    int? ConferenceId = null)
{
    /// <summary>
    /// Name returns DisplayName, not ResolvedName.
    /// </summary>
    public string Name => DisplayName;
}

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
    bool CanAddToPrivateConf,
    bool CanDivert,
    bool CanDivertToSharedParking,
    bool CanAnswer)
{
    /// <summary>
    /// A shared instance with all thirteen flags set to false.
    /// </summary>
    public static readonly CallCapabilities Empty = new(false, false, false, false, false, false, false, false, false, false, false, false, false);
}
