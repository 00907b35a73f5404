/*
 * Reads the forwarding profiles of one profile's phone session and switches between them.
 * GetFwProfilesStream rebuilds the list each time the session's my-info or system parameters
 * change, and the parser turns each raw profile name into a type and a display name. Both
 * selection methods send a RequestChangeStatus carrying a profile id: one takes the id directly,
 * the other finds it by type in the first my-info snapshot.
 */
using System.Reactive;
using System.Reactive.Linq;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;

namespace _talraNo.Data.FwProfiles;

internal class FwProfileServiceImpl : IFwProfilesService
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IFwProfileParser _fwProfileParser;

    public FwProfileServiceImpl(IMyPhoneManager _myPhoneManager, IFwProfileParser _fwProfileParser)
    {
        this._myPhoneManager = _myPhoneManager;
        this._fwProfileParser = _fwProfileParser;
    }

    public IObservable<Unit> SelectFwProfile(string profileGuid, int fwProfileId)
    {
        var request = new RequestChangeStatus()
        {
            ProfileId = fwProfileId
        }.ToGm();

        return _myPhoneManager.Request(profileGuid, request).Select(_ => Unit.Default);
    }

    public IObservable<ReadOnlyList<FwProfile>> GetFwProfilesStream(string profileGuid)
    {
        // SwitchMap drops the old session's streams when the session changes; while no session is
        // connected, the stream emits an empty list.
        return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
            .SwitchMap(session => session != null
                ? session.State.MyInfoStream.CombineLatest(session.State.SystemParametersStream,
                    (myInfo, sysParams) =>
                    {
                        if(myInfo.MyProfiles == null)
                            return ReadOnlyList<FwProfile>.Empty;

                        // Profiles whose name the parser can't type are dropped, so three raw
                        // profiles with one unrecognised name give a two-item list.
                        var items = myInfo.MyProfiles.Items.SelectNotNull(p =>
                        {
                            var profileType = _fwProfileParser.ParseType(p.Name);
                            if(profileType == null)
                                return null;

                            var name = _fwProfileParser.GetDisplayName(profileType.Value, p.CustomName, sysParams.Custom1Name, sysParams.Custom2Name);

                            // Only the profile whose id equals CurrentProfile is marked as
                            // selected.
                            var isSelected = myInfo.CurrentProfile == p.Id;
                            return new FwProfile(p.Id, profileType.Value, isSelected, name, p.CustomMessage);
                        });

                        return items.ToReadOnlyList();
                    })
                : Observable.Return(ReadOnlyList<FwProfile>.Empty))
            .DistinctUntilChanged();
    }

    public IObservable<Unit> SelectFwProfileByType(string profileGuid, FwProfileType fwProfileType)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid).SwitchMap(session =>
            session.State.MyInfoStream.Take(1)
                .SwitchMap(myInfo =>
                {
                    // Take(1) means only the current my-info snapshot is searched. The exception
                    // surfaces as an error on the returned observable, not as a throw from this
                    // method.
                    var fwProfile = myInfo.MyProfiles.Items.FirstOrDefault(p => _fwProfileParser.ParseType(p.Name) == fwProfileType) ?? throw new Exception($"FwProfile with type {fwProfileType} not found");

                    var request = new RequestChangeStatus()
                    {
                        ProfileId = fwProfile.Id
                    }.ToGm();

                    return session.PerformRequest(request).Select(_ => Unit.Default);
                }));


    }
}
