namespace _talraNo.Data.CallForwarding;

/// <summary>
/// One label per forwarding case; as a record, instances compare by value.
/// </summary>
public sealed record CallForwardingDestinationDisplayNames(
    string InternalDestination,
    string ExternalDestination,
    string NoAnswerInternalDestination,
    string NoAnswerExternalDestination,
    string BusyInternalDestination,
    string BusyExternalDestination);
