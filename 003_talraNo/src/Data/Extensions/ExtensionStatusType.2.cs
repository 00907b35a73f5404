namespace _talraNo.Data.Extensions;

/// <summary>
/// Busy and Ringing come from call state and are not forwarding profiles.
/// </summary>
public enum ExtensionStatusType 
{
    Unknown,
    Available,
    Away,
    Dnd,
    CustomAvailable,
    CustomAway,
    Busy,
    Ringing
}
