namespace _talraNo.Data.FwProfiles;

/// <summary>
/// The custom types are listed apart from the plain Available and Away.
/// </summary>
public enum FwProfileType
{
    Available,
    Away,
    Dnd,
    CustomAvailable,
    CustomAway
}
