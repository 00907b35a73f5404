namespace _talraNo.Data.Extensions.Enums;

/// <summary>
///     Defines what VMailboxes to load.
/// </summary>
public enum SystemExtensionSetType
{
    /// <summary>
    /// Starts at 1: default(SystemExtensionSetType) is 0, which names no member.
    /// </summary>
    Default = 1,
    DefaultWithServices,
    DefaultWithServicesAndParkings,
}
