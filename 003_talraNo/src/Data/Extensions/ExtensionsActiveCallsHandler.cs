/*
 * Mirrors the calls in the active profile's connected session as ACall objects in a keyed cache.
 * Connections are grouped by their ACall id, so several connections of one call share one ACall.
 * Switching profile or session, or losing it, swaps the inner change set, which removes the old
 * ACalls and disposes them. All of this runs on the single scheduler. Lookups then read the cache
 * to build call actions.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Panel;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using DynamicData;

namespace _talraNo.Data.Extensions;

/// <summary>
/// Keeps one ACall per call of the colleagues (all connections of the active profile's session),
/// so the team page can offer the actions on a colleague's call.
/// </summary>
public sealed class ExtensionsActiveCallsHandler : IDisposable
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly ISchedulerProvider _schedulerProvider;
    /// <summary>
    /// Keyed by ACall id; it is filled only by the subscription set up in the constructor.
    /// </summary>
    private readonly SourceCache<ACall, ACallId> _acalls = new(acall => acall.Id);
    private readonly CompositeDisposable _subscriptions = new();

    public ExtensionsActiveCallsHandler(
        IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        ILocalizationService localizationService,
        ISchedulerProvider schedulerProvider,
        LcResolveService lcResolveService,
        IAsserts asserts,
        ILoggerFactory loggerFactory,
        ICallManager callManager)
    {
        _myPhoneManager = myPhoneManager;
        _schedulerProvider = schedulerProvider;
        // With no active profile or no connected session, an empty stream is used, so
        // SwitchChangeSet removes every ACall of the previous one.
        profileRegistry.GetActiveProfileGuidStream()
            .ObserveOn(schedulerProvider.Single)
            .Select(profileGuid => profileGuid == null
                ? Observable.Empty<IChangeSet<ACall, ACallId>>()
                : myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
                    .ObserveOn(schedulerProvider.Single)
                    .Select(session => session == null
                        ? Observable.Empty<IChangeSet<ACall, ACallId>>()
                        // Connections of one call form one group and so one ACall.
                        : session.State.AllConnections.Connect()
                            .Transform(lc => (ACall.GetId(lc), lc))
                            .Group(lcid => lcid.Item1)
                            .Transform(group => new ACall(profileGuid, lcResolveService, localizationService, schedulerProvider, asserts, callManager, loggerFactory, group))
                            .DisposeMany())
                    .SwitchChangeSet())
            .SwitchChangeSet()
            .PopulateInto(_acalls)
            .DisposeWith(_subscriptions);
    }

    /// <summary>
    /// The actions on the colleague's call with the given id; null when the call is gone.
    /// </summary>
    public IObservable<ActiveCallActions> GetActiveCallActions(string profileGuid, ACallId connectionId)
    {
        // Defer makes the cache lookup happen at subscription time, on the single scheduler,
        // instead of when the method is called. The lookup is done once per subscription. A
        // missing call yields one null; otherwise the actions follow the current session, and a
        // session error becomes null instead of failing. Results are delivered on the main thread.
        return Observable
            .Defer(() =>
            {
                var acall = _acalls.Lookup(connectionId);
                if (!acall.HasValue)
                {
                    return Observable.Return<ActiveCallActions>(null);
                }

                return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
                    .ObserveOn(_schedulerProvider.Single)
                    .SwitchMap(session => acall.Value.GetCallActions(session, _schedulerProvider, false))
                    .OnErrorReturnItem<ActiveCallActions>(null);
            })
            .SubscribeOn(_schedulerProvider.Single)
            .ObserveOn(_schedulerProvider.Main);
    }

    /// <summary>
    /// Ends the cache subscription; the ACalls that DisposeMany tracks in the pipeline are disposed
    /// with it.
    /// </summary>
    public void Dispose() => _subscriptions.Dispose();
}
