/*
 * Maps profile names to a nullable FwProfileType and back, and builds display names.
 */
namespace _talraNo.Data.FwProfiles;
public interface IFwProfileParser
{
    FwProfileType? ParseType(string fwProfileName);
    string GetDisplayName(FwProfileType type, string fwProfileName, string sysCustomNameAvailable, string sysCustomNameAway);
    string GetInternalName(FwProfileType fwProfileType);
}
