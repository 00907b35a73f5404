/*
 * Watches the profile list and clears the stored settings of each profile that drops out of it.
 * The constructor subscribes once to the registry's profile stream. It maps every emission to its
 * GUIDs and pairs each list with the previous one.
 */
using System.Reactive.Linq;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;

namespace _talraNo.Data.Settings;

public class ProfileSettingsCleaner
{
    public ProfileSettingsCleaner(
        IProfileRegistry profileRegistry,
        IProfileSettingsService profileSettingsService,
        ILoggerFactory loggerFactory)
    {
        var log = loggerFactory.Get<ProfileSettingsCleaner>();

        profileRegistry.GetProfilesStream()
            .Select(profiles => profiles.Select(profile => profile.GUID))
            .PrevAndCurrent()
            .Do(prev2curr =>
            {
                var (prev, curr) = prev2curr;
                // Except keeps only GUIDs present before and absent now, so added profiles are
                // ignored and each removal is handled once per change.
                foreach (var removed in prev.Except(curr))
                {
                    log.Information("Profile {ProfileGuid} got removed - clear its settings.", removed);
                    profileSettingsService.OnProfileRemoval(removed);
                }
            })
            .Subscribe();
    }
}
