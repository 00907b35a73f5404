/*
 * Parses FwProfile names into an optional type and builds display names from custom names.
 */
#nullable enable
namespace _talraNo.Data.FwProfiles;

public interface IFwProfileParser
{
    FwProfileType? ParseType(string fwProfileName);
    string GetDisplayName(FwProfileType type, string fwProfileName, string sysCustomNameAvailable,
                          string sysCustomNameAway);
}
