/*
 * Removes the stored settings of profiles that disappear from the profile registry. The
 * constructor subscribes to the registry's profile stream and reduces each emission to its profile
 * GUIDs. It pairs each emission with the previous one and clears settings for GUIDs present before
 * but absent now.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using Serilog;

namespace _talraNo.Data.Settings;

public class ProfileSettingsCleaner
{
    public ProfileSettingsCleaner(IProfileRegistry profileRegistry, IProfileSettingsService profileSettingsService, ILoggerFactory loggerFactory)
    {
        ILogger log = loggerFactory.Get<ProfileSettingsCleaner>();

        // We need to clean the settings only. We should not delete userpics or contact pics, as they might be needed later.
        profileRegistry.GetProfilesStream().Select(profiles => profiles.Select(profile => profile.Guid))
            .PrevAndCurrent()
            .Do(prev2curr =>
                  {
                      (IEnumerable<string>? prev, IEnumerable<string> curr) = prev2curr;
                      // Except yields each removed GUID once: previous {a, b} and current {b, c}
                      // clear only a's settings, and added profiles cause nothing.
                      foreach (string deletedProfileGuid in prev.Except(curr))
                      {
                          log.Information("Profile {ProfileGuid} got removed - clear its settings.",
                              deletedProfileGuid);

                          profileSettingsService.RemoveProfileSettings(deletedProfileGuid);
                      }
                  })
            .Subscribe();
    }
}
