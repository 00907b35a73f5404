/*
 * Declares the profile store: the list and the possibly null active profile come as streams,
 * profiles are added from XML text, and removal and activation go by GUID.
 */
using System.Collections.Immutable;

namespace _talraNo.Data.Profiles;

public interface IProfileRegistry
{
    IObservable<ImmutableList<Profile>> GetProfilesStream();
    IObservable<Profile?> GetActiveProfileStream();

    void AddProfile(string xmlText, bool activateProfile);

    void RemoveProfile(string GUID);

    void ToggleActiveProfile(string GUID);
}
