using _talraNo.Data.Util.Wrappers;
using System;

namespace _talraNo.Data.Statuses
{
    /// <summary>
    /// Each status type may have its own custom message.
    /// </summary>
    public interface ITemporaryStatusSettingsService
    {
        IObservable<OperationResult<string>> GetCurrentStatusStream(string profileGuid);
        IObservable<OperationResult<string>> GetCustomStatusMessage(string profileGuid, FwProfiles.FwProfileType statusType);
    }
}
