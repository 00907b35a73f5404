#nullable enable

namespace _talraNo.Data.CallForwarding.Models;

/// <summary>
/// Names an internal and an external destination, each with its own always-available flag.
/// </summary>
public sealed record CallForwardingInactiveStatusSettingsInfo(
    string InternalDestination,
    string ExternalDestination,
    bool IsInternalDestinationAlwaysAvailable,
    bool IsExternalDestinationAlwaysAvailable);
