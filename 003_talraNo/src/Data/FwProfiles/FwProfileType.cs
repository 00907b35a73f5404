namespace _talraNo.Data.FwProfiles;
/// <summary>
/// Represents the type of the forwarding profile.
/// </summary>
public enum FwProfileType
{
    /// <summary>
    /// One below ExtensionStatusType: casting Dnd, which is 2, into that type gives Away.
    /// </summary>
    Available = 0,
    Away = 1,
    Dnd = 2,
    CustomAvailable = 3,
    CustomAway = 4
}
