using _talraNo.Data.Statuses.Models;
using _talraNo.Data.Util.Wrappers;
using System;

namespace _talraNo.Data.Statuses
{
    /// <summary>
    /// Sends the whole settings object as one update.
    /// </summary>
    public interface ITemporaryStatusSettingsUpdateService
    {
        IObservable<OperationResult> Update(string profileGuid, TemporaryStatusSettings settings);
    }
}
