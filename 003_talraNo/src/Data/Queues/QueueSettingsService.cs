/*
 * Reads and changes a user's queue login status through the MyPhone manager for one profile.
 * Settings are derived in two steps. First it checks, per connected session, whether the user's
 * number is listed as an agent in any queue. It then follows MyInfo's queue status. The setters
 * and the toggle each send one request and wrap the outcome in an OperationResult.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Queues;

public sealed class QueueSettingsService(IMyPhoneManager myPhoneManager) : IQueueSettingsService
{
    public IObservable<OperationResult<QueueStatusSettings>> GetSettingsStream(string profileGuid)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        // A disconnected or non-agent profile yields Disabled. An agent also gets Disabled when
        // MyInfo is null or has no queue status to serialize.
        return IsQueueAgent(profileGuid)
            .SwitchMap((bool isAgent) => isAgent
                ? myPhoneManager.MyInfoOrNullStream(profileGuid)
                    .Select(currentUserInfo => currentUserInfo is not null && currentUserInfo.ShouldSerializeQueueStatus()
                        ? new QueueStatusSettings(true, currentUserInfo.QueueStatus)
                        : QueueStatusSettings.Disabled)
                    .DistinctUntilChanged()
                : Observable.Return(QueueStatusSettings.Disabled)
            )
            .DistinctUntilChanged()
            .ToOperationResultWithValue();

    }

    public IObservable<OperationResult> SetLoggedInStatus(string profileGuid, bool isLoggedIn)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        // Changes the user's overall queue status rather than one queue's.
        return myPhoneManager.Request(profileGuid, new RequestChangeStatus { QueueStatus = isLoggedIn }.ToGm())
            .SelectUnit()
            .ToOperationResult();
    }

    public IObservable<OperationResult> SetLoggedInStatus(string profileGuid, int queueId, int agentId, bool isLoggedIn)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        // Targets a single queue and agent by their ids.
        return myPhoneManager.Request(profileGuid, new RequestSetQueueStatus { AgentId = agentId, QueueId = queueId, NewQueueStatus = isLoggedIn }.ToGm())
            .SelectUnit()
            .ToOperationResult();
    }

    public IObservable<OperationResult> ToggleLoggedInStatus(string profileGuid)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        // Reads the current status once and sends its negation. With no session it emits Unit
        // without sending anything. The final Take(1) ends the result after the first response.
        return myPhoneManager.GetSession(profileGuid)
            .Take(1)
            .SwitchMap(currentSession => currentSession is not null
                ? currentSession.State.MyInfoStream
                    .Take(1)
                    .SwitchMap(myInfo =>
                    {
                        var gmRequest = new RequestChangeStatus { QueueStatus = !myInfo.QueueStatus }.ToGm();
                        return currentSession.PerformRequest(gmRequest)
                            .SelectUnit();
                    })
                : Observable.Return(Unit.Default)
            )
            .Take(1)
            .ToOperationResult();
    }

    /// <summary>
    /// Emits false while no session is connected. Otherwise it takes the first MyInfo and re-checks
    /// agent membership by matching its Number on every queue update.
    /// </summary>
    private IObservable<bool> IsQueueAgent(string profileGuid)
    {
        return myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
            .SwitchMap(currentSession =>
            {
                if (currentSession is null)
                {
                    return Observable.Return(false);
                }

                return currentSession.State.MyInfoStream
                    .Take(1)
                    .SwitchMap(myInfo => currentSession.State.QueuesStream
                        .Select(queues => queues.Items.Any(queue => queue.Agents.Items.Any(agent => agent.Number == myInfo.Number))));
            })
            .DistinctUntilChanged();
    }
}

/// <summary>
/// Disabled means neither allowed nor logged in.
/// </summary>
public record struct QueueStatusSettings(bool IsAllowed, bool IsLoggedIn)
{
    public static QueueStatusSettings Disabled { get; } = new(false, false);
}
