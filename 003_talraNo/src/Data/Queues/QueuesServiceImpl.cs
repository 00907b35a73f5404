/*
 * Tracks and changes a profile's call-queue login state over its MyPhone connection. The user
 * counts as a queue agent when their own number appears among any queue's agents, and
 * IsLoggedInStream reads QueueStatus from MyInfo only while that holds. Status is changed either
 * for all queues with RequestChangeStatus or for one queue and agent with RequestSetQueueStatus.
 * ToggleLoginStatus sends the inverse of the current MyInfo value.
 */
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using System.Reactive;
using System.Reactive.Linq;

namespace _talraNo.Data.Queues;

public class QueuesServiceImpl : IQueuesService
{
    private readonly IMyPhoneManager _manager;
    public QueuesServiceImpl(IMyPhoneManager manager)
    {
        _manager = manager;
    }

    /// <summary>
    /// Emits null when the profile is not a queue agent, when there is no MyInfo, or when
    /// ShouldSerializeQueueStatus returns false. Otherwise it emits LoggedIn or LoggedOut, with
    /// repeats suppressed.
    /// </summary>
    public IObservable<QueueLoginStatus?> IsLoggedInStream(string profileGuid)
    {
        return IsQueueAgent(profileGuid)
            .SwitchMap(isAgent =>
            {
                if (!isAgent)
                {
                    return Observable.Return<QueueLoginStatus?>(null);
                }
                return _manager.MyInfoOrNullStream(profileGuid)
               .Select(myInfo =>
               {
                   if (myInfo == null || !myInfo.ShouldSerializeQueueStatus())
                   {
                       return (QueueLoginStatus?)null;
                   }
                   return myInfo.QueueStatus ? QueueLoginStatus.LoggedIn : QueueLoginStatus.LoggedOut;
               })
               .DistinctUntilChanged();
            }).DistinctUntilChanged();
    }
    /// <summary>
    /// Emits false while no connected session exists. Otherwise the user's number is taken from the
    /// first MyInfo only, and each queues update is rechecked against it: for example, number "101"
    /// with a queue whose agents are "100" and "101" yields true.
    /// </summary>
    private IObservable<bool> IsQueueAgent(string profileGuid)
    {
        return _manager.ConnectedSessionOrNullStream(profileGuid)
            .SwitchMap(session =>
            {
                if (session == null)
                {
                    return Observable.Return(false);
                }
                return session.State.MyInfoStream.Take(1).SwitchMap(myInfo =>
                {
                    return session.State.QueuesStream.Select(queues =>
                    {
                        return queues.Items.Any(queue => queue.Agents.Items.Any(agent => agent.Number == myInfo.Number));
                    });
                });
            })
            .DistinctUntilChanged();
    }

    public IObservable<Unit> SetLoginStatus(string profileGuid, QueueLoginStatus loginStatus)
    {
        // Any value other than LoggedIn or LoggedOut throws while the request is being built,
        // before anything is sent.
        return _manager.Request(profileGuid, new RequestChangeStatus()
        {
            QueueStatus = loginStatus switch
            {
                QueueLoginStatus.LoggedIn => true,
                QueueLoginStatus.LoggedOut => false,
                _ => throw new Exception($"Unknown queue status {loginStatus}")
            }
        }.ToGm())
        .Select(_ => Unit.Default);
    }


    public IObservable<Unit> SetLoginStatus(string profileGuid, int queueId, int agentId, QueueLoginStatus loginStatus)
    {
        bool status = loginStatus switch
        {
            QueueLoginStatus.LoggedIn => true,
            QueueLoginStatus.LoggedOut => false,
            _ => throw new Exception($"Unknown queue status {loginStatus}")
        };

        var request = new RequestSetQueueStatus() { AgentId = agentId, QueueId = queueId, NewQueueStatus = status };
        return _manager.Request(profileGuid, request.ToGm()).Select(_ => Unit.Default);
    }

    public IObservable<Unit> ToggleLoginStatus(string profileGuid)
    {
        // Take(1) uses only the session current at call time, so one call sends at most one
        // toggle. A null session makes the stream fail with NotConnectedException.
        return _manager.GetSession(profileGuid)
            .Take(1)
            .SwitchMap(session =>
            {
                if (session == null)
                {
                    throw new NotConnectedException();
                }
                return session.State.MyInfoStream.Take(1).SwitchMap(myInfo =>
                {
                    var request = new RequestChangeStatus()
                    {
                        QueueStatus = !myInfo.QueueStatus
                    };

                    return session.PerformRequest(request.ToGm()).Select(_ => Unit.Default);
                });
            });
    }
}
