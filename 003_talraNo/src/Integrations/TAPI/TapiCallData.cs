namespace _talraNo.Telephony.Tapi;

/// <summary>
/// One call as reported to the TAPI side: the active profile's name and number, the call's status
/// and info, and its TAPI call id.
/// </summary>
public record TapiCallData(string Name, string Number, CallStatus Status, CallInfo CallInfo, int Id);
