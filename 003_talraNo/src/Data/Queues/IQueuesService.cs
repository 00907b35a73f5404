using System.Reactive;

namespace _talraNo.Data.Queues;

/// <summary>
/// Provider for Queue-Service APIs.
/// Could be devided into more Interfaces because of the different wrapper objects, one for each API result.
/// This would be cleaner.
/// </summary>
public interface IQueuesService
{
    /// <summary>
    /// Nullable, so this may emit null instead of a login status.
    /// </summary>
    IObservable<QueueLoginStatus?> IsLoggedInStream(string profileGuid);

    IObservable<Unit> SetLoginStatus(string profileGuid, QueueLoginStatus loginStatus);

    IObservable<Unit> ToggleLoginStatus(string profileGuid);

    /// <summary>
    /// This overload targets one queue and agent. The first overload takes only the profile.
    /// </summary>
    IObservable<Unit> SetLoginStatus(string profileGuid, int queueId, int agentId, QueueLoginStatus loginStatus);
}
