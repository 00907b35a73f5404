using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.Queues;

public sealed class QueueSettingsService : IQueueSettingsService
{
    private readonly IMyPhoneManager _myPhoneManager;

    public QueueSettingsService(IMyPhoneManager myPhoneManager)
    {
        _myPhoneManager = myPhoneManager;
    }

    public IObservable<OperationResult<QueueStatusSettings>> GetSettingsStream(string profileGuid)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        // A profile only gets queue settings while its user is an agent in some queue; otherwise
        // the stream emits Disabled without reading my-info.
        return IsQueueAgent(profileGuid)
            .SwitchMap(isAgent => isAgent
                ? _myPhoneManager.MyInfoOrNullStream(profileGuid)
                    .Select(currentUserInfo => currentUserInfo?.ShouldSerializeQueueStatus() == true
                        ? new QueueStatusSettings(IsAllowed: true, currentUserInfo.QueueStatus)
                        : QueueStatusSettings.Disabled)
                    .DistinctUntilChanged()
                : Observable.Return(QueueStatusSettings.Disabled))
            .DistinctUntilChanged()
            .ToOperationResultWithValue();
    }

    /// <summary>
    /// Switches the global queue login for the whole profile, unlike the per-queue overload below.
    /// </summary>
    public IObservable<OperationResult> SetLoggedInStatus(string profileGuid, bool isLoggedIn)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        return _myPhoneManager.Request(profileGuid, new RequestChangeStatus { QueueStatus = isLoggedIn }.ToGm())
            .SelectUnit()
            .ToOperationResult();
    }

    public IObservable<OperationResult> SetLoggedInStatus(string profileGuid, int queueId, int agentId, bool isLoggedIn)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        return _myPhoneManager.Request(profileGuid, new RequestSetQueueStatus { AgentId = agentId, QueueId = queueId, NewQueueStatus = isLoggedIn }.ToGm())
            .SelectUnit()
            .ToOperationResult();
    }

    public IObservable<OperationResult> ToggleLoggedInStatus(string profileGuid)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        // Reads the session and my-info once each, so the toggle is based on a single snapshot and
        // sends at most one request.
        return _myPhoneManager.GetSession(profileGuid)
            .Take(1)
            .SwitchMap(currentSession =>
            {
                // With no session the toggle completes as a no-op result instead of failing.
                if (currentSession is null)
                    return Observable.Return(Unit.Default);

                return currentSession.State.MyInfoStream
                    .Take(1)
                    .SwitchMap(myInfo =>
                    {
                        var message = new RequestChangeStatus { QueueStatus = !myInfo.QueueStatus }.ToGm();

                        return currentSession.PerformRequest(message)
                            .SelectUnit();
                    });
            })
            .Take(1)
            .ToOperationResult();
    }

    /// <summary>
    /// The user counts as an agent when their my-info number matches an agent number in any queue;
    /// the list of queues is followed live, while my-info is read once per session.
    /// </summary>
    private IObservable<bool> IsQueueAgent(string profileGuid)
    {
        return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid).SwitchMap(currentSession =>
            {
                // A disconnected profile is never an agent.
                if (currentSession is null)
                    return Observable.Return(false);

                return currentSession.State.MyInfoStream
                    .Take(1)
                    .SwitchMap(myInfo => currentSession.State.QueuesStream
                        .Select(queues => queues.Items.Any(queue => queue.Agents.Items.Any(agent => agent.Number == myInfo.Number))));
            })
            .DistinctUntilChanged();
    }
}
