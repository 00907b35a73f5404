/*
 * Forwarding profiles per profile guid: list, options and permission streams, and selection by id,
 * by type, or by extension with type.
 */
namespace _talraNo.Data.FwProfiles;

using System;
using System.Reactive;
using Serilog;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;

public interface IFwProfilesService
{
    /// <summary>
    /// Returns Unit; the extension-and-type overload at the end returns OperationResult instead, so
    /// only that overload carries a result object.
    /// </summary>
    IObservable<Unit> SelectFwProfile(string profileGuid, int fwProfileId);
    IObservable<ReadOnlyList<FwProfile>> GetFwProfilesStream(string profileGuid);
    IObservable<Unit> SelectFwProfileByType(string profileGuid, FwProfileType fwProfileType);
    IObservable<ReadOnlyList<GroupPermission>> GetPermissionsStream(string profileGuid);
    IObservable<ReadOnlyList<FwProfileOption>> GetFwOptionsStream(string profileGuid, string extension, bool requestCustomNames, ILogger logger);
    IObservable<OperationResult> SelectFwProfile(string profileGuid, string extension, FwProfileType fwProfileType);
}
