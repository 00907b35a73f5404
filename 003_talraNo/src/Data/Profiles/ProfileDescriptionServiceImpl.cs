/*
 * Builds a live header for the active profile: name, initials, number, domain and the selected fw
 * profile's status. The active-profile stream switches into that profile's connected-session
 * stream, then its fw-profile stream, and, when a session exists, into the session's own-info and
 * system-parameter streams. Without a session or own info, the header falls back to stored profile
 * data with empty initials; with no active profile it emits null.
 */
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using System.Reactive.Linq;

namespace _talraNo.Data.Profiles;

public class ProfileDescriptionServiceImpl : IProfileDescriptionService
{
    private IProfileRegistry _profileRegistry;
    private IMyPhoneManager _myPhoneManager;
    private IFwProfilesService _fwProfilesService;

    public ProfileDescriptionServiceImpl(IProfileRegistry _profileRegistry, IMyPhoneManager _myPhoneManager, IFwProfilesService _fwProfilesService)
    {
        this._profileRegistry = _profileRegistry;
        this._myPhoneManager = _myPhoneManager;
        this._fwProfilesService = _fwProfilesService;
    }

    /// <summary>
    /// Each new outer emission rebuilds the inner chain, so the header follows the latest profile,
    /// session and fw-profile selection.
    /// </summary>
    public IObservable<MyProfileHeader?> CreateMyProfileHeaderStream()
    {
        return _profileRegistry.GetActiveProfileStream()
            .SwitchMap(profile =>
            {
                if (profile == null)
                {
                    return Observable.Return<MyProfileHeader?>(null);
                }

                return _myPhoneManager.ConnectedSessionOrNullStream(profile.Guid)
                    .SwitchMap(currentSession =>
                    {
                        // SingleOrDefault gives null when nothing is selected and throws if more
                        // than one entry is; DistinctUntilChanged stops repeated equal selections
                        // from rebuilding the header.
                        return _fwProfilesService.GetFwProfilesStream(profile.Guid)
                            .Select(fwProfiles => fwProfiles.SingleOrDefault(fwProfile => fwProfile.IsSelected))
                            .DistinctUntilChanged()
                            .Select(selectedFwProfile => (currentSession, selectedFwProfile))
                            .SwitchMap(combinedInfo =>
                            {
                                var (currentSession, selectedProfile) = combinedInfo;
                                string currentStatus = selectedProfile == null ? string.Empty : selectedProfile.GetNameWithStatus();

                                if (currentSession == null)
                                {
                                    // For example, Domains ["a.example"] gives domain "a.example",
                                    // and an empty list gives an empty string.
                                    return Observable.Return<MyProfileHeader?>(new MyProfileHeader(profile.Name, string.Empty, profile.Number, profile.Domains.ElementAtOrDefault(0) ?? string.Empty, currentStatus));
                                }
                                // Only changes of the last-first flag pass, so other
                                // system-parameter updates do not re-emit the header.
                                var isFamilyNameFirstStream = currentSession.State.SystemParametersStream
                                    .Select(sysParams => sysParams.IsLastFirst)
                                    .DistinctUntilChanged();
                                // Emits nothing until both streams have produced a value, then
                                // once per change of either.
                                return Observable.CombineLatest(
                                    currentSession.State.MyInfoStream.Select(myInfo => myInfo == null
                                        ? default((string?, string?, string?, string))
                                        : (myInfo.Number, myInfo.FirstName, myInfo.LastName, currentSession.ServerUri.Host))
                                    .DistinctUntilChanged(),
                                    isFamilyNameFirstStream,
                                    (data, isFamilyNameFirst) =>
                                    {
                                        if (data.Item1 == null && data.Item2 == null && data.Item3 == null && data.Item4 == null)
                                        {
                                            return new MyProfileHeader(profile.Name, string.Empty, profile.Number, profile.Domains.ElementAtOrDefault(0) ?? string.Empty, currentStatus);
                                        }

                                        string number;
                                        string firstName;
                                        string lastName;
                                        string domain;
                                        (number, firstName, lastName, domain) = data;
                                        // Name and initials follow the server's name order; number
                                        // and domain come from the session rather than the stored
                                        // profile.
                                        return new MyProfileHeader(Name.FormatName(isFamilyNameFirst, firstName, lastName),
                                                               Name.FormatInitials(isFamilyNameFirst, firstName, lastName),
                                                               number,
                                                               domain,
                                                               currentStatus);
                                    });
                            });
                    });
            });
    }
}
