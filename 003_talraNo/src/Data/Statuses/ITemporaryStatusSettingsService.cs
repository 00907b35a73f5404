/*
 * Per-profile temporary status: a stream of the current status and the custom message for a status
 * type, both wrapped in OperationResult.
 */
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Statuses;

public interface ITemporaryStatusSettingsService
{
    IObservable<OperationResult<string>> GetCurrentStatusStream(string profileGuid);

    IObservable<OperationResult<string>> GetCustomStatusMessage(string profileGuid,
        FwProfileType statusType);
}
