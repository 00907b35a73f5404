using _talraNo.Data.FwProfiles;

namespace _talraNo.Data.CallForwarding.UI;

/// <summary>
/// Identifies which account and which profile type the settings page edits.
/// </summary>
public record CallForwardingStatusSettingsArgs(string ProfileGuid, string Extension, FwProfileType FwProfileType);
