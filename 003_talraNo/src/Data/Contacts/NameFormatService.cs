/*
 * Exposes whether names should be shown family-name-first, taken from the IsLastFirst system
 * parameter of a profile's connected MyPhone session. The shared stream follows the active
 * profile, emits nothing while no profile guid is present, drops repeated values and replays the
 * latest one to new subscribers.
 */
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using System;
using System.Reactive.Linq;
using MyPhone.Notifications;

namespace _talraNo.Data.Contacts;

public interface INameFormatService
{
    IObservable<bool> IsFamilyNameFirstStream { get; }
    
    IObservable<bool> CreateIsFamilyFirstStream(string profileGuid);
}

public class NameFormatServiceImpl : INameFormatService
{
    private readonly IMyPhoneManager _myPhoneManager;

    public NameFormatServiceImpl(IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager)
    {
        _myPhoneManager = myPhoneManager;

        IsFamilyNameFirstStream = profileRegistry.GetActiveProfileStreamGuid()
            .SwitchMap(profileGuid => profileGuid != null
                ? CreateIsFamilyFirstStream(profileGuid)
                : Observable.Empty<bool>())
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();
    }

    public IObservable<bool> CreateIsFamilyFirstStream(string profileGuid)
    {
        // Captured per call: until the session has delivered parameters, a null session yields
        // false as a default; after that a disconnect emits nothing and the last real value
        // stands.
        bool receivedAnyValue = false;
        return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
            .SwitchMap((IMyPhoneSession? session) =>
            {
                if (session is null)
                {
                    return receivedAnyValue ? Observable.Empty<bool>() : Observable.Return<bool>(value: false);
                }

                return session.State.SystemParametersStream
                .Select((ResponseSystemParameters sysParams) => sysParams.IsLastFirst)
                .Do(_ => receivedAnyValue = true);
            });
    }

    public IObservable<bool> IsFamilyNameFirstStream { get; }
}
