/*
 * Turns a connected session's state streams into reactive lists of forwarding profiles, profile
 * options and group permissions, and sends status-change requests that select a profile. Reads
 * start from _myPhoneManager's per-profile session stream, and SwitchMap drops the inner
 * subscription whenever that stream emits, so a restarted or lost session rebuilds each list from
 * scratch. _fwProfileParser maps raw profile names to FwProfileType values, builds display names
 * and gives internal names, and profiles whose names it cannot parse are left out. Writes build a
 * RequestChangeStatus message, by profile id for the user's own profiles or by internal name for a
 * target extension.
 */
namespace _talraNo.Data.FwProfiles;

using System.Reactive;
using System.Reactive.Linq;

using Serilog;

using Util;
using Util.Wrappers;
using Network.MyPhone;

using MyPhone;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;



/// <summary>
/// Holds no state beyond the two injected dependencies, so each call builds an independent stream.
/// </summary>
internal sealed class FwProfileServiceImpl
    : IFwProfilesService
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IFwProfileParser _fwProfileParser;

    /// <summary>
    /// The parameters share the field names, which is why the assignments need the this qualifier.
    /// </summary>
    public FwProfileServiceImpl(IMyPhoneManager _myPhoneManager, IFwProfileParser _fwProfileParser)
    {
        this._myPhoneManager = _myPhoneManager;
        this._fwProfileParser = _fwProfileParser;
    }

    /// <summary>
    /// Whatever the response carries is discarded and each emission becomes Unit.Default, so
    /// callers only learn that the request finished or failed.
    /// </summary>
    public IObservable<Unit> SelectFwProfile(string profileGuid, int fwProfileId) =>
        _myPhoneManager.Request(profileGuid, new RequestChangeStatus { ProfileId = fwProfileId }.ToGm())
            .Select(_ => Unit.Default);

    /// <summary>
    /// CombineLatest emits only after both MyInfo and system parameters have produced a value, then
    /// again on every change of either. A null session yields a single empty list, and
    /// DistinctUntilChanged skips consecutive lists that compare equal.
    /// </summary>
    public IObservable<ReadOnlyList<FwProfile>> GetFwProfilesStream(string profileGuid) =>
        _myPhoneManager.ConnectedSessionOrNullStream(profileGuid) // Profiles could be not ready
                                                                  // or session could restart
        .SwitchMap(session => session != null
                ? session.State.MyInfoStream
                    .CombineLatest(
                        session.State.SystemParametersStream,
                        (myInfo, sysParams) =>
                        {
                            // Before profiles are loaded, MyProfiles can be null, which produces
                            // an empty list instead of an exception.
                            if (myInfo.MyProfiles == null)
                                return ReadOnlyList<FwProfile>.Empty;

                            return myInfo.MyProfiles.Items
                                .SelectNotNull(p =>
                                {
                                    // A null result here makes SelectNotNull drop the entry, so
                                    // unrecognised profile names never reach the list.
                                    var parsed = _fwProfileParser.ParseType(p.Name);
                                    if (parsed == null)
                                        return null;

                                    // The shown name depends on the profile's own custom name and
                                    // on the two system-wide custom names, so a change to the
                                    // system parameters alone re-emits the list.
                                    var name = _fwProfileParser.GetDisplayName(parsed.Value, p.CustomName, sysParams.Custom1Name, sysParams.Custom2Name);
                                    // An override wins over the base status: with CurrentProfile 3
                                    // and an active override of 5, only profile 5 is marked
                                    // current.
                                    var current = myInfo.HasCurrentProfileOverride ? myInfo.CurrentProfileOverride == p.Id : myInfo.CurrentProfile == p.Id;

                                    return new FwProfile(p.Id, parsed.Value, current, name, p.CustomMessage);
                                })
                                .ToReadOnlyList();
                        })
                : Observable.Return(ReadOnlyList<FwProfile>.Empty) // Fall back to empty list profiles are not available
        )
        .DistinctUntilChanged();

    /// <summary>
    /// The error variant of the session stream makes a missing session fail the call instead of
    /// doing nothing. Take(1) reads MyInfo once, so later profile updates do not send the request
    /// again.
    /// </summary>
    public IObservable<Unit> SelectFwProfileByType(string profileGuid, FwProfileType fwProfileType) =>
       _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
        .SwitchMap(session =>
            session.State.MyInfoStream
                .Take(1)
                .SwitchMap(myInfo =>
                {
                    // Picks the first profile whose name parses to the requested type; if none
                    // matches, the exception thrown inside SwitchMap reaches the subscriber as
                    // OnError.
                    var selectedProfile = myInfo.MyProfiles.Items
                                              .FirstOrDefault(p => _fwProfileParser.ParseType(p.Name) == fwProfileType)
                                          ?? throw new Exception($"FwProfile with type {fwProfileType} not found");

                    var gm = new RequestChangeStatus { ProfileId = selectedProfile.Id }.ToGm();
                    return session.PerformRequest(gm).Select(_ => Unit.Default);
                })
        );

    public IObservable<ReadOnlyList<GroupPermission>> GetPermissionsStream(string profileGuid) =>
        _myPhoneManager.ConnectedSessionOrNullStream(profileGuid).SwitchMap(session =>
                session == null
                ? Observable.Return(ReadOnlyList<GroupPermission>.Empty)
                : session.State.MyInfoStream
                    .Select(myInfo => myInfo.MyGroups)
                    .DistinctUntilChanged()
                    .Select(myGroups => myGroups?.Items == null
                        ? ReadOnlyList<GroupPermission>.Empty
                        : myGroups.Items
                            .Select(grp => new GroupPermission(
                                grp.Id,
                                grp.AssignClearOperations,
                                grp.AssignClearOperations && session.Capabilities.CanRequestOrEditOtherExtFwProfile
                            ))
                            .ToReadOnlyList()
                    )
        )
        .DistinctUntilChanged();

    /// <summary>
    /// For the user's own extension the options come from the live profile list, sorted by type.
    /// For any other extension every FwProfileType value is offered, with that extension's custom
    /// names fetched only when requestCustomNames is set and the session may read other extensions'
    /// profiles.
    /// </summary>
    public IObservable<ReadOnlyList<FwProfileOption>> GetFwOptionsStream(string profileGuid, string extension, bool requestCustomNames,
        ILogger logger)
    {
        return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
            .SwitchMap(session =>
            {
                if (session == null)
                    return Observable.Return(ReadOnlyList<FwProfileOption>.Empty);

                return session.State.MyInfoStream.Take(1)
                    .SwitchMap(myInfo =>
                    {
                        // Take(1) above means this own-extension check is made once per session,
                        // not on every MyInfo update.
                        if (myInfo.Number == extension)
                        {
                            // User is requesting status of the own extention
                            return GetFwProfilesStream(profileGuid)
                                .Select(fwProfiles => fwProfiles
                                    .Select(fwProfile => new FwProfileOption(fwProfile.Name, fwProfile.Type))
                                    .OrderBy(fwPOpt => fwPOpt.Type)
                                    .ToReadOnlyList()
                                );
                        }
                        
                        // A failed lookup is logged and turned into a null response, so the
                        // options still appear with system names only.
                        var request = requestCustomNames && session.Capabilities.CanRequestOrEditOtherExtFwProfile
                            ? session.PerformRequest(new RequestGetFwdProfiles { TargetExtension = extension }.ToGm())
                                .Select(gm => gm.FwdProfiles)
                                .OnErrorReturnItem<ResponseGetFwdProfiles>(null,
                                    e => logger.Error("Failed to request profiles for {ExtensionNumber}", extension))
                            : Observable.Return<ResponseGetFwdProfiles>(null);
                        return request
                            .SwitchMap(response =>
                            {
                                // Types missing from the response later fall back to an empty
                                // custom name; two entries that parse to the same type would make
                                // ToDictionary throw.
                                var extCustomNames = new Dictionary<FwProfileType, string>();
                                if (response != null)
                                {
                                    var m = response.Profiles.Items
                                        .Select(p => (type: _fwProfileParser.ParseType(p.Name), p.CustomName))
                                        .Where(x => x.type != null);

                                    extCustomNames = m.ToDictionary(x => x.type!.Value, x => x.CustomName);
                                }
                                
                                // Projecting to the two system names plus DistinctUntilChanged
                                // re-emits the options only when one of those names actually
                                // changes.
                                return session.State.SystemParametersStream
                                    .Select(sysParams => (sysParams.Custom1Name, sysParams.Custom2Name))
                                    .DistinctUntilChanged()
                                    .Select(sysCustomNames => Enum.GetValues<FwProfileType>()
                                        .Select(fwProfileType => new FwProfileOption(
                                            _fwProfileParser.GetDisplayName(fwProfileType, extCustomNames.GetValueOrDefault(fwProfileType, string.Empty), sysCustomNames.Custom1Name,
                                                sysCustomNames.Custom2Name),
                                            fwProfileType
                                        ))
                                        .ToReadOnlyList()
                                    );
                            }
                        );
                    }
                );
        });
    }

    /// <summary>
    /// Works like GetFwOptionsStream but takes an already resolved session: it has no null-session
    /// fallback, never fetches per-extension custom names and leaves the own-extension list in its
    /// original order.
    /// </summary>
    public IObservable<ReadOnlyList<FwProfileOption>> GetOptionsStream(IMyPhoneSession session, string extension) =>
        session.State.MyInfoStream.Take(1)
            .SwitchMap(myInfo =>
            {
                if (myInfo.Number == extension)
                {
                    return GetFwProfilesStream(session.ProfileGuid)
                        .Select(fwProfiles => fwProfiles
                            .Select(fwProfile => new FwProfileOption(fwProfile.Name, fwProfile.Type))
                            .ToReadOnlyList()
                        );
                }

                return session.State.SystemParametersStream
                    .Select(sysParams => (sysParams.Custom1Name, sysParams.Custom2Name))
                    .DistinctUntilChanged()
                    .Select(customNames => Enum.GetValues<FwProfileType>()
                        .Select(fwProfileType => new FwProfileOption(
                            _fwProfileParser.GetDisplayName(fwProfileType, string.Empty, customNames.Custom1Name,
                                customNames.Custom2Name),
                            fwProfileType
                        ))
                        .ToReadOnlyList()
                    );
            });

    /// <summary>
    /// Addresses the profile of another extension by the parser's internal name rather than by
    /// numeric id, and reports the outcome as an OperationResult instead of Unit.
    /// </summary>
    public IObservable<OperationResult> SelectFwProfile(string profileGuid, string extension, FwProfileType fwProfileType)
    {
        var gm = new RequestChangeStatus
        {
            TargetExtension = extension,
            InternalProfileName = _fwProfileParser.GetInternalName(fwProfileType)
        }.ToGm();
        
        return _myPhoneManager.Request(profileGuid, gm).ToOperationResult();
    }
}
