#nullable enable

namespace _talraNo.Data.CallForwarding.Models;

/// <summary>
/// Combines profile identity with both the active and the inactive status settings. Changing a
/// record field means building a new instance with a with-expression.
/// </summary>
public sealed record CallForwardingSettingsInfo(
    string ProfileGuid,
    string Extension,
    string MobileNumber,
    int Id,
    string Name,
    string CustomStatusMessage,
    string CustomProfileName,
    bool AcceptPushNotifications,
    bool HideTargetExtension,
    CallForwardingActiveStatusSettingsInfo ActiveStatusInfo,
    CallForwardingInactiveStatusSettingsInfo InactiveStatusInfo);
