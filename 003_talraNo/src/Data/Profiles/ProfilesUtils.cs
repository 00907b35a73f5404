/*
 * Helpers for profile provisioning: a file-name test for provisioning config files, and extensions
 * that read the active profile once and either emit its Guid or complete with nothing when no
 * profile is active.
 */
using System;
using System.Reactive.Linq;
using _talraNo.Data.Util;

namespace _talraNo.Data.Profiles {
    internal static class ProfilesUtils {
        /// <summary>
        /// The check ignores case, so "Setup.3CXCONFIG" counts as a provisioning file.
        /// </summary>
        public static bool IsProvisioningFile(string name) =>
            name.EndsWith(".3cxconfig", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Only the first emission of the active profile stream is used, so the result emits at
        /// most one Guid and then completes.
        /// </summary>
        public static IObservable<string> ProfileGuidOrComplete(this IProfileRegistry profileRegistry) =>
            profileRegistry.GetActiveProfileStream()
                .Take(1)
                .SwitchMap(
                    profile => profile != null
                        ? Observable.Return(profile.Guid)
                        : Observable.Empty<string>()
                );

        /// <summary>
        /// Same single read, but the Guid goes to mapper; with no active profile, mapper is never
        /// called.
        /// </summary>
        public static IObservable<T> ProfileGuidOrComplete<T>(
            this IProfileRegistry profileRegistry,
            Func<string, IObservable<T>> mapper
        ) =>
            profileRegistry.GetActiveProfileStream()
                .Take(1)
                .SwitchMap(
                    profile => profile != null
                        ? mapper(profile.Guid)
                        : Observable.Empty<T>()
                );
    }
}
