using _talraNo.Data.Util.Wrappers;
using System;

namespace _talraNo.Data.Queues
{
    /// <summary>
    /// Offers a general toggle plus per queue and agent control of login.
    /// </summary>
    public interface IQueueSettingsService
    {
        IObservable<OperationResult<QueueStatusSettings>> GetSettingsStream(string profileGuid);
        IObservable<OperationResult> SetLoggedInStatus(string profileGuid, bool isLoggedIn);
        /// <summary>
        /// Sets login for one queue and agent instead of all queues.
        /// </summary>
        IObservable<OperationResult> SetLoggedInStatus(string profileGuid, int queueId, int agentId, bool isLoggedIn);
        IObservable<OperationResult> ToggleLoggedInStatus(string profileGuid);
    }
}
