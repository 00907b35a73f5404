/*
 * Publishes whether names show the family name first, taken from the active profile's connected
 * session system parameters.
 */
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using System.Reactive;
using System.Reactive.Linq;

namespace _talraNo.Data.Contacts;

public class NameFormatServiceImpl : INameFormatService
{
    private readonly IMyPhoneManager _myPhoneManager;
    public NameFormatServiceImpl(IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager)
    {
        _myPhoneManager = myPhoneManager;
        // A new profile replaces the old one's stream; no profile emits nothing;
        // Replay(1).RefCount() shares one subscription and hands late subscribers the last value.
        IsFamilyNameFirstStream = profileRegistry.GetActiveProfileGuidStream().SwitchMap(profileGuid => 
            profileGuid != null ? CreateIsFamilyFirstStream(profileGuid) : Observable.Empty<bool>())
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();
    }
    public IObservable<bool> CreateIsFamilyFirstStream(string profileGuid)
    {
        // Before any parameters arrive, a missing session yields false; afterwards a disconnect
        // emits nothing, keeping the last real setting.
        var receivedAnyValue = false;
        return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
            .SwitchMap(session =>
            {
                return session == null ? (receivedAnyValue ? Observable.Empty<bool>() : Observable.Return(false)) :
                    session.State.SystemParametersStream
                        .Select(sysParams => sysParams.IsLastFirst)
                        .Do(_ => receivedAnyValue = true);
            });
    }

    public IObservable<bool> IsFamilyNameFirstStream { get; }
}
