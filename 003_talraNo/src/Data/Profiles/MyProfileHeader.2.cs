namespace _talraNo.Data.Profiles;

/// <summary>
/// Header shown for the active profile; CurrentStatus is empty when no forwarding profile is
/// selected.
/// </summary>
public record MyProfileHeader(
    string Name,
    string Initials,
    string Number,
    string Domain,
    string CurrentStatus
);
