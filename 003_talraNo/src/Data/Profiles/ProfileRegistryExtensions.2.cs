/*
 * Maps the active profile to its GUID, or null when there is none, and suppresses consecutive
 * repeats of the same GUID.
 */
using System.Reactive.Linq;

namespace _talraNo.Data.Profiles;

public static class ProfileRegistryExtensions
{
    public static IObservable<string?> GetActiveProfileStreamGuid(this IProfileRegistry profileRegistry)
    {
        return profileRegistry.GetActiveProfileStream()
            .Select(profile => profile?.GUID)
            .DistinctUntilChanged();
    }
}
