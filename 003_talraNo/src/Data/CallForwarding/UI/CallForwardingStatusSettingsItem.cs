using _talraNo.Data.FwProfiles;

namespace _talraNo.Data.CallForwarding.UI;

/// <summary>
/// One row per forwarding profile, carrying the account data needed to navigate to its edit page.
/// </summary>
public sealed record CallForwardingStatusSettingsItem(string ProfileGuid, string ExtensionNumber, FwProfileType Type, string Name);
