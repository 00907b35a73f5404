/*
 * Maps the active-profile stream to that profile's Guid, or null when none is active, and emits
 * only when it changes.
 */
using System;
using System.Reactive.Linq;

namespace _talraNo.Data.Profiles;

public static class ProfileRegistryExtensions
{
    public static IObservable<string> GetActiveProfileGuidStream(this IProfileRegistry profileRegistry)
    {
        return profileRegistry.GetActiveProfileStream()
            .Select(profile => profile?.Guid)
            .DistinctUntilChanged();
    }
}
