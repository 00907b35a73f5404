/*
 * Queue login settings per profile GUID, with every result wrapped in OperationResult.
 */
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Queues;

public interface IQueueSettingsService
{
    public IObservable<OperationResult<QueueStatusSettings>> GetSettingsStream(string profileGuid);

    /// <summary>
    /// This overload omits queue and agent ids; the four-argument overload below targets one queue
    /// and one agent.
    /// </summary>
    public IObservable<OperationResult> SetLoggedInStatus(string profileGuid, bool isLoggedIn);

    public IObservable<OperationResult> SetLoggedInStatus(string profileGuid, int queueId, int agentId,
        bool isLoggedIn);

    public IObservable<OperationResult> ToggleLoggedInStatus(string profileGuid);
}
