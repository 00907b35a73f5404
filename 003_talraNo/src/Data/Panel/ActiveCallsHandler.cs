/*
 * Keeps a live cache of the panel's active calls by chaining three switches: the active profile,
 * that profile's connected session, and the mode taken from the selected navigation item. At each
 * level, SwitchChangeSet drops the previous inner stream's items when a new value arrives, so
 * changing profile, session or selection rebuilds the list. Connections from the chosen source are
 * grouped by call id into ACall objects, which DisposeMany disposes when they are removed. All
 * stages observe on the single scheduler, and asserts check that thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Network.MyPhone.State.Queues;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using DynamicData;
using ReactiveUI;
using Serilog;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace _talraNo.Data.Panel;

public sealed class ActiveCallsHandler : IDisposable
{
  private readonly Serilog.ILogger _logger;
  private readonly SourceCache<ACall, ACallId> _acalls = new SourceCache<ACall, ACallId>(x => x.Id);
  private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

  public ActiveCallsHandler(
    IProfileRegistry profileRegistry,
    IMyPhoneManager myphoneManager,
    ILocalizationService localizationService,
    ISchedulerProvider schedulerProvider,
    LcResolveService lcResolveService,
    IPanelNavigationManager panelNavigationManager,
    IAsserts asserts,
    ILoggerFactory loggerFactory,
    ICallManager callManager)
  {
    _logger = loggerFactory.Get<ActiveCallsHandler>();
    // Replay(1).RefCount shares one subscription to the selection and hands each new session
    // subscription the latest mode at once. A null selection and Team both map to no calls, and
    // any other unlisted destination throws.
    IObservable<IMode> modeStream = panelNavigationManager.SelectedNavigationItemStream.Select<PanelNavigationItem, IMode>(selectedItem =>
    {
      if (selectedItem == null)
        return IMode.Empty;
      switch (selectedItem.Destination)
      {
        case PanelNavigationDestination.Receptionist:
        case PanelNavigationDestination.AllCallsAndAgents:
          return IMode.All;
        case PanelNavigationDestination.AllQueue:
          return IMode.AllQueues;
        case PanelNavigationDestination.SpecificQueue:
          return new IMode.QueueCalls(selectedItem.Id);
        case PanelNavigationDestination.Team:
          return IMode.Empty;
        default:
          throw new NotImplementedException($"Unknown PanelNavigationDestination `{selectedItem.Destination}`");
      }
    }).Replay<IMode>(1).RefCount<IMode>();
    // A null profile guid yields a stream with no change sets, so switching to it clears the
    // cache.
    this._subscriptions.Add(profileRegistry.GetActiveProfileGuidStream().ObserveOn<string>(schedulerProvider.Single).Select(profileGuid =>
    {
      if (profileGuid == null)
      {
        asserts.AssertSingleThread();
        return Observable.Empty<IChangeSet<ACall, ACallId>>();
      }
      return myphoneManager.ConnectedSessionOrNullStream(profileGuid).ObserveOn<IMyPhoneSession>(schedulerProvider.Single).Select<IMyPhoneSession, IObservable<IChangeSet<ACall, ACallId>>>(session =>
      {
        // Without a connected session the panel shows no calls, as with a null profile.
        if (session == null)
        {
          asserts.AssertSingleThread();
          return Observable.Empty<IChangeSet<ACall, ACallId>>();
        }
        return modeStream.ObserveOn<IMode>(schedulerProvider.Single).Select<IMode, IObservable<IChangeSet<ACall, ACallId>>>(mode =>
        {
          asserts.AssertSingleThread();
          // Each connection is paired with the id from ACall.GetId and grouped by it, so two
          // connections sharing one ACallId form a single group and become one ACall.
          IObservable<IGroupChangeSet<(ACallId, LocConnection), int, ACallId>> groupedConnections = this.GetConnectionsStream(session, mode).Transform<(ACallId, LocConnection), LocConnection, int>(lc => (ACall.GetId(lc), lc), (IObservable<Func<LocConnection, bool>>) null).Group<(ACallId, LocConnection), int, ACallId>(lcid => lcid.Item1);
          Func<IGroup<(ACallId, LocConnection), int, ACallId>, ACall> selector = lcGroupped =>
          {
            asserts.AssertSingleThread();
            // The ACall receives the live group and so follows connections added to or removed
            // from its call later.
            return new ACall(profileGuid, lcResolveService, localizationService, schedulerProvider, asserts, callManager, loggerFactory, lcGroupped);
          };
          // DisposeMany disposes an ACall when its group is removed or the inner stream is
          // switched away.
          return groupedConnections.Transform<ACall, IGroup<(ACallId, LocConnection), int, ACallId>, ACallId>(selector, (IObservable<Func<IGroup<(ACallId, LocConnection), int, ACallId>, bool>>) null).DisposeMany<ACall, ACallId>();
        }).SwitchChangeSet<ACall, ACallId>();
      }).SwitchChangeSet<ACall, ACallId>();
    }).SwitchChangeSet<ACall, ACallId>().PopulateInto<ACall, ACallId>(this._acalls));
    // Consumers get a read-only view, and only the pipeline writes to _acalls.
    this.ActiveCalls = this._acalls.AsObservableCache<ACall, ACallId>();
  }

  public IObservableCache<ACall, ACallId> ActiveCalls { get; }

  public void Dispose() => this._subscriptions.Dispose();

  private IObservable<IChangeSet<LocConnection, int>> GetConnectionsStream(
    IMyPhoneSession myPhoneSession,
    IMode mode)
  {
    // Only the four IMode records are handled, and any other IMode implementation throws.
    switch (mode)
    {
      case IMode.AllCalls _:
        return this.CreateAllCallsStream(myPhoneSession);
      case IMode.AllQueueCalls _:
        return this.CreateQueueCallsStream(myPhoneSession);
      case IMode.QueueCalls queueCalls:
        return this.CreateQueueCallsStream(myPhoneSession, queueCalls.QueueId);
      case IMode.NoCalls _:
        // A single empty change set, so the cache holds no calls in this mode.
        return Observable.Return<ChangeSet<LocConnection, int>>(new ChangeSet<LocConnection, int>());
      default:
        throw new NotImplementedException();
    }
  }

  private IObservable<IChangeSet<LocConnection, int>> CreateQueueCallsStream(
    IMyPhoneSession session)
  {
    // Merges the connection change sets of every queue in the registry, following queues as they
    // are added and removed.
    return session.State.QueuesRegistry.Queues.Connect().MergeManyChangeSets<IQueue, int, LocConnection, int>(queue => queue.AllConnections.Connect(), (IEqualityComparer<LocConnection>) null, (IComparer<LocConnection>) null).Do<IChangeSet<LocConnection, int>>(changes => _logger.Debug("All queue connections - {@QueueCallsChanges}", changes));
  }

  private IObservable<IChangeSet<LocConnection, int>> CreateQueueCallsStream(
    IMyPhoneSession session,
    int queueId)
  {
    // WatchValue emits the queue with this id whenever its entry changes, and Switch drops the
    // previous queue object's connections for the new one's. If no queue with this id appears, no
    // connections are emitted.
    return session.State.QueuesRegistry.Queues.WatchValue<IQueue, int>(queueId).Select<IQueue, IObservable<IChangeSet<LocConnection, int>>>(queue => queue.AllConnections.Connect()).Switch<LocConnection, int>().Do<IChangeSet<LocConnection, int>>(changes => _logger.Debug("Queue #{QueueId} connections - {@QueueCallsChanges}", queueId, changes));
  }

  private IObservable<IChangeSet<LocConnection, int>> CreateAllCallsStream(
    IMyPhoneSession session)
  {
    IObservable<IChangeSet<LocConnection, int>> changeSetStream = session.State.QueuesRegistry.Queues.Connect().MergeManyChangeSets<IQueue, int, LocConnection, int>(queue => queue.AllConnections.Connect(), (IEqualityComparer<LocConnection>) null, (IComparer<LocConnection>) null).Do<IChangeSet<LocConnection, int>>(changes => _logger.Debug("All queue connections - {@QueueCallsChanges}", changes));
    // All-calls mode adds the session's local connections to the merged queue connections, both
    // keyed by int.
    return ObservableCacheEx.MergeChangeSets<LocConnection, int>(session.State.LocalConnections.Connect(), changeSetStream, (IScheduler) null, true);
  }
}
