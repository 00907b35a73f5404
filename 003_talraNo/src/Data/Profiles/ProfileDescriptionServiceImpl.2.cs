using System.Reactive.Linq;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using MyPhone.Notifications;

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
    /// Emits null while no profile is active, and a new header whenever the profile, session,
    /// selected forwarding profile, my-info or name order changes.
    /// </summary>
    public IObservable<MyProfileHeader?> CreateMyProfileHeaderStream() =>
        _profileRegistry
            .GetActiveProfileStream()
            .SwitchMap(profile =>
            {
                if (profile == null)
                    return Observable.Return<MyProfileHeader?>(null);

                return _myPhoneManager.ConnectedSessionOrNullStream(profile.Guid)
                    .SwitchMap(currentSession =>
                    {
                        return _fwProfilesService.GetFwProfilesStream(profile.Guid)
                            .Select(fwProfiles => fwProfiles.SingleOrDefault(fwProfile => fwProfile.IsSelected))
                            .DistinctUntilChanged()
                            .Select(selectedFwProfile => (currentSession, selectedFwProfile))
                            .SwitchMap(combinedInfo =>
                            {
                                var (currentSession, selectedFwProfile) = combinedInfo;

                                // The status text is fixed per selected forwarding profile and
                                // reused for every header built below.
                                var currentStatus = selectedFwProfile == null ? string.Empty : selectedFwProfile.GetNameWithStatus();
                                // Without a connected session the header falls back to the stored
                                // profile data, with no initials and the first stored domain or an
                                // empty string.
                                if (currentSession == null)
                                    return Observable.Return(new MyProfileHeader(
                                        Name: profile.Name,
                                        Initials: string.Empty,
                                        Number: profile.Number,
                                        Domain: profile.Domains.ElementAtOrDefault(0) ?? string.Empty,
                                        CurrentStatus: currentStatus
                                    ));

                                // The name order from the server's system parameters decides both
                                // the name and initials layout.
                                var isFamilyNameFirstStream =
                                currentSession.State.SystemParametersStream
                                    .Select(sysParams => sysParams.IsLastFirst)
                                    .DistinctUntilChanged();

                                return Observable.CombineLatest
                                (
                                    currentSession.State.MyInfoStream
                                        .Select(myInfo => myInfo == null
                                            ? default
                                            : (myInfo.Number, myInfo.FirstName, myInfo.LastName, currentSession.ServerUri.Host))
                                        .DistinctUntilChanged(),
                                    isFamilyNameFirstStream,
                                    (data, isFamilyNameFirst) =>
                                    {
                                        var (number, firstName, lastName, host) = data;
                                        // An all-null tuple means my-info is not there yet, so the
                                        // stored profile data is shown in the same way as with no
                                        // session.
                                        if (number == null && firstName == null && lastName == null && host == null)
                                            return new MyProfileHeader(
                                                Name: profile.Name,
                                                Initials: string.Empty,
                                                Number: profile.Number,
                                                Domain: profile.Domains.ElementAtOrDefault(0) ?? string.Empty,
                                                CurrentStatus: currentStatus
                                            );

                                        var (_, profileFirstName, profileLastName, _) = data;

                                        return new MyProfileHeader(
                                            Name: Contacts.Name.FormatName(isFamilyNameFirst, profileFirstName!, profileLastName!),
                                            Initials: Contacts.Name.FormatInitials(isFamilyNameFirst, profileFirstName!, profileLastName!),
                                            Number: number!,
                                            Domain: host!,
                                            CurrentStatus: currentStatus
                                        );
                                    }
                                );
                            });
                    });
            });
}
