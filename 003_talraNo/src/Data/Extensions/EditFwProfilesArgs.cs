using _talraNo.Data.FwProfiles;

namespace _talraNo.Data.Extensions
{
    /// <summary>
    /// Identifies the profile and full number whose forwarding profile of the given type is to be
    /// edited.
    /// </summary>
    public sealed record EditFwProfilesArgs(string ProfileGuid, string FullNumber, FwProfileType FwProfile);
}
