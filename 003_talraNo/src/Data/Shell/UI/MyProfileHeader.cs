/*
 * Immutable value holding a profile header's name, initials, number and domain.
 */
namespace _talraNo.Data.Shell.UI;

public record MyProfileHeader(string Name, string Initials, string Number, string Domain);
