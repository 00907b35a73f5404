#nullable enable

using _talraNo.Data.CallForwarding.Enums;

namespace _talraNo.Data.CallForwarding.Models;

/// <summary>
/// The three flags are nullable, so null means the setting is absent, not off. Records compare by
/// value.
/// </summary>
public sealed record CallForwardingDestinationSettingsInfo(
    string ProfileGuid,
    CallForwardingDestinationType DestinationType,
    string Number,
    bool? IsVoiceMailEnabled,
    bool? IsReboundEnabled,
    bool? IsCallDeflectionEnabled);
