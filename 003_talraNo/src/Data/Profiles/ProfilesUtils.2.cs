/*
 * Helpers for profile handling: a case-insensitive check for the provisioning-file extension, and
 * extension methods that read the active profile once and then either emit its GUID (or a stream
 * mapped from it) or simply complete when no profile is active.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Util;

namespace _talraNo.Data.Profiles;

static class ProfilesUtils
{
    public static bool IsProvisioningFile(string name)
    {
        return name.EndsWith(".3cxconfig", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Take(1) means later profile changes are ignored; a null profile yields an empty sequence, so
    /// subscribers see completion without any value.
    /// </summary>
    public static IObservable<string> ProfileGuidOrComplete(this IProfileRegistry profileRegistry)
    {
        return profileRegistry
            .GetActiveProfileStream()
            .Take(1)
            .SwitchMap(profile => profile != null ? Observable.Return(profile.GUID) : Observable.Empty<string>());
    }

    public static IObservable<T> ProfileGuidOrComplete<T>(
        this IProfileRegistry profileRegistry,
        Func<string, IObservable<T>> mapper)
    {
        return profileRegistry
            .GetActiveProfileStream()
            .Take(1)
            .SwitchMap(profile => profile != null ? mapper(profile.GUID) : Observable.Empty<T>());
    }
}
