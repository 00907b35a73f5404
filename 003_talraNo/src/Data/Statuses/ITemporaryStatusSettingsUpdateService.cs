/*
 * Writes TemporaryStatusSettings for a profile and returns an OperationResult observable.
 */
using _talraNo.Data.Statuses.Models;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Statuses;

public interface ITemporaryStatusSettingsUpdateService
{
    IObservable<OperationResult> Update(string profileGuid, TemporaryStatusSettings settings);
}
