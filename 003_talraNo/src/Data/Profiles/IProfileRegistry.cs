/*
 * Profile store: streams of all profiles and of the active one. It adds a profile from XML text
 * with optional activation, removes or toggles by GUID, and reads a saved refresh token.
 */
using _talraNo.Data.Util;

namespace _talraNo.Data.Profiles;

public interface IProfileRegistry
{
    IObservable<ReadOnlyList<Profile>> GetProfilesStream();

    IObservable<Profile> GetActiveProfileStream();

    void AddProfile(string xmlText, bool activateProfile);

    void RemoveProfile(string profileGuid);

    void ToggleActiveProfile(string profileGuid);

    IObservable<string> GetSavedRefreshToken(string profileGuid);
}
