/*
 * Keeps a cache of panel navigation entries for the active profile's connected session and exposes
 * which entry is selected. The cache holds four fixed entries plus one entry per queue, merged
 * into a single change set stream. The selected entry combines the cached entries with the saved
 * SelectedPanelViewId setting and is delivered on the main scheduler. SetValue writes only the Id;
 * the selection is then recomputed from the settings stream.
 */
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using DynamicData;
using Serilog;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

namespace _talraNo.Data.Panel;

public class PanelNavigationManagerImpl : IPanelNavigationManager
{
  private readonly ISettingsService _settingsService;
  private readonly ILocalizationService _localizationService;
  private readonly ILogger _log;

  /// <summary>
  /// The fixed entries use Ids -1 to -4. Their Sort values order them as all calls and agents 1,
  /// receptionist 2, team 3 and queue calls 4.
  /// </summary>
  private readonly PanelNavigationItem _allNavigationItem;
  private readonly PanelNavigationItem _allQueueNavigationItem;
  private readonly PanelNavigationItem _allQueuesAndAgentsItem;
  private readonly PanelNavigationItem _teamNavigationItem;

  public IObservable<PanelNavigationItem>
    SelectedNavigationItemStream { get; }

  public IObservableCache<PanelNavigationItem, int> NavigationItems { get; }

  /// <summary>
  /// The cache is keyed by Id, so an item arriving with an Id already present replaces the earlier
  /// one.
  /// </summary>
  private readonly SourceCache<PanelNavigationItem, int> _navigationItemsCache =
    new(x => x.Id);

  public PanelNavigationManagerImpl(
    ILocalizationService localizationService,
    IMyPhoneManager myPhoneManager,
    ISchedulerProvider schedulerProvider,
    ISettingsService settingsService,
    IAsserts asserts,
    ILoggerFactory loggerFactory,
    IProfileRegistry profileRegistry)
  {
    this._settingsService = settingsService;
    this._localizationService = localizationService;
    _log = loggerFactory.Get<PanelNavigationManagerImpl>();

    _allQueueNavigationItem = new(
      PanelNavigationDestination.AllQueue,
      _localizationService.GetString("t_QueueCalls/Text"),
      Id: -1,
      Sort: 4);

    _allNavigationItem = new(
      PanelNavigationDestination.Receptionist,
      _localizationService.GetString("t_OperatorMode/Text"),
      Id: -2,
      Sort: 2);

    _allQueuesAndAgentsItem = new(
      PanelNavigationDestination.AllCallsAndAgents,
      _localizationService.GetString("t_AllCallsMode/Text"),
      Id: PanelNavigationItem.DefaultId,
      Sort: 1);

    _teamNavigationItem = new(
      PanelNavigationDestination.Team,
      _localizationService.GetString("t_Team/Text"),
      Id: -4,
      Sort: 3);

    // Cache changes happen on the single scheduler, and so does the subscription: Switch reads its
    // own cache while it subscribes, which must not meet a change made on the single thread. With no
    // profile or no session, the cache is cleared, and Switch drops the streams of the previous session.
    profileRegistry.GetActiveProfileGuidStream()
      .ObserveOn(schedulerProvider.Single)
      .Select(profileGuid =>
      {
        if (profileGuid == null)
        {
          asserts.AssertSingleThread();
          _navigationItemsCache.Clear();

          return Observable.Empty<IChangeSet<PanelNavigationItem, int>>();
        }

        return myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
          .ObserveOn(schedulerProvider.Single)
          .Select(session =>
          {
            if (session == null)
            {
              asserts.AssertSingleThread();
              _navigationItemsCache.Clear();

              return Observable.Empty<IChangeSet<PanelNavigationItem, int>>();
            }

            return DefaultItemsChangeSet()
              .MergeChangeSets(QueueItemsChangeSet(session));
          })
          .Switch();
      })
      .Switch()
      .SubscribeOn(schedulerProvider.Single)
      .Do(_ => asserts.AssertSingleThread())
      .PopulateInto(_navigationItemsCache);

    NavigationItems = _navigationItemsCache.AsObservableCache();

    // BufferInitial holds the first changes for 300 microseconds so that the selection is not
    // computed from a partly filled cache. After that, ToCollection emits the whole set on each
    // change. An empty set yields null. Otherwise the saved Id picks its entry and falls back to
    // the receptionist entry: a saved Id of 7 with no entry 7 gives the Id -2 entry.
    SelectedNavigationItemStream = NavigationItems
      .Connect()
      .BufferInitial(TimeSpan.FromMicroseconds(300))
      .ToCollection()
      .SwitchMap(navigationItems =>
        navigationItems.Count == 0
          ? Observable.Return<PanelNavigationItem>(null!)
          : settingsService.Get(SettingsRegistry.SelectedPanelViewId)
            .Select(selectedId =>
              navigationItems
                .FirstOrDefault(x => x.Id == selectedId) ??
              _allNavigationItem))
      .Do(selected => _log.Debug("Get selected item {Item}", selected))
      .DistinctUntilChanged()
      .ObserveOn(schedulerProvider.Main);
  }

  /// <summary>
  /// Emits the four fixed entries once, as a single change set of adds.
  /// </summary>
  private IObservable<IChangeSet<PanelNavigationItem, int>>
    DefaultItemsChangeSet() => Observable.Return(
    new[]
    {
      _allQueueNavigationItem,
      _allNavigationItem,
      _allQueuesAndAgentsItem,
      _teamNavigationItem
    })
    .ToObservableChangeSet(x => x.Id);

  /// <summary>
  /// Each queue's Name stream produces a fresh item whenever the name changes, keyed by the queue
  /// Id. For example, Number "800" and name "Sales" give "800 Sales" with Sort 800. A Number that
  /// is not numeric gives Sort 0.
  /// </summary>
  private static IObservable<IChangeSet<PanelNavigationItem, int>>
    QueueItemsChangeSet(IMyPhoneSession session) =>
    session.State.QueuesRegistry.Queues.Connect()
      .MergeManyChangeSets(
        parent => parent
          .Name
          .Select(name =>
            new PanelNavigationItem(
              PanelNavigationDestination.SpecificQueue,
              parent.Number + " " + name,
              parent.Id,
              int.TryParse(parent.Number, out var sort) ? sort : 0))
          .ToObservableChangeSet(x => x.Id));

  /// <summary>
  /// Only the Id is persisted; this method does not set the selected stream directly.
  /// </summary>
  public IObservable<Unit> SetValue(PanelNavigationItem item)
  {
    _log.Debug("Save value {Item}", item);

    return _settingsService.Save(
      SettingsRegistry.SelectedPanelViewId,
      item.Id);
  }
}
