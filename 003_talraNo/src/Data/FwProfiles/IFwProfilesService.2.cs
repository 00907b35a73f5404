/*
 * Selects a profile's FwProfile by id or by type, and streams its FwProfile list.
 */
using System.Reactive;
using _talraNo.Data.Util;

namespace _talraNo.Data.FwProfiles;

public interface IFwProfilesService
{
    IObservable<Unit> SelectFwProfile(string profileGuid, int fwProfileId);
    IObservable<ReadOnlyList<FwProfile>> GetFwProfilesStream(string profileGuid);
    IObservable<Unit> SelectFwProfileByType(string profileGuid, FwProfileType fwProfileType);
}
