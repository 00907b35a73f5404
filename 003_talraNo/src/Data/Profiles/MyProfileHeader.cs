/*
 * Immutable record of display fields for the current user's profile header.
 */
namespace _talraNo.Data.Profiles;

public record MyProfileHeader(string Name, string Initials, string Number, string Domain, string CurrentStatus);
