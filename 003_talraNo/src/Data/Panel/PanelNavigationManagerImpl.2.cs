/*
 * Keeps a cache of panel navigation items for the active profile's connected session and exposes
 * the selected item. Profile changes lead to session changes, and each connected session produces
 * two fixed items merged with one item per queue. These are populated into the cache on the single
 * scheduler. The cache is cleared whenever the profile or session is null. Selection combines the
 * current item list with the saved view id from settings, and SetValue writes that id.
 */
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State.Queues;
using _talraNo.Data.Profiles;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Resources;
using DynamicData;
using Serilog;
namespace _talraNo.Data.Panel;

public class PanelNavigationManagerImpl : IPanelNavigationManager
{
    private readonly ISettingsService _settingsService;
    private readonly ILocalizationService _localizationService;
    private readonly ILogger _log;
    public IObservable<PanelNavigationItem> SelectedNavigationItemStream { get; }
    public IObservableCache<PanelNavigationItem, int> NavigationItems { get; }

    /// <summary>
    /// Items are keyed by Id, so a change set with an existing Id replaces that entry.
    /// </summary>
    private readonly SourceCache<PanelNavigationItem, int> _navigationItemsCache = new(x => x.Id);
    private readonly PanelNavigationItem _allNavigationItem;
    private readonly PanelNavigationItem _allQueueNavigationItem;

    public PanelNavigationManagerImpl(ILocalizationService localizationService,
                                   IMyPhoneManager myPhoneManager,
                                   ISchedulerProvider schedulerProvider,
                                   ISettingsService settingsService,
                                   IAsserts asserts,
                                   ILoggerFactory loggerFactory,
                                   IProfileRegistry profileRegistry)
    {
        _settingsService = settingsService;
        _localizationService = localizationService;
        _log = loggerFactory.Get<PanelNavigationManagerImpl>();
        // The fixed items use -1 and -2 for both Id and Sort.
        _allQueueNavigationItem = new PanelNavigationItem(PanelNavigationDestination.AllQueue, localizationService.GetString("t_QueueCalls/Text"), -1, -1);
        _allNavigationItem = new PanelNavigationItem(PanelNavigationDestination.All, localizationService.GetString("t_Calls_All/Text"), -2, -2);

        profileRegistry.GetActiveProfileStreamGuid()
            .ObserveOn(schedulerProvider.Single)
            .SwitchMap(profileGuid =>
            {
                // SwitchMap drops the previous profile's session subscription; a null profile
                // empties the cache and contributes no changes.
                if(profileGuid == null)
                {
                    // Cache mutation is guarded to the single scheduler thread, which ObserveOn
                    // above selects.
                    asserts.AssertSingleThread();
                    _navigationItemsCache.Clear();
                    return Observable.Empty<IChangeSet<PanelNavigationItem, int>>();
                }

                return myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
                    .ObserveOn(schedulerProvider.Single)
                    .SwitchMap(session =>
                    {
                        if(session == null)
                        {
                            asserts.AssertSingleThread();
                            _navigationItemsCache.Clear();
                            return Observable.Empty<IChangeSet<PanelNavigationItem, int>>();
                        }

                        // Two fixed items are merged with the live queue items into one change
                        // stream.
                        return DefaultItemsChangeSet().MergeChangeSets(QueueItemsChangeSet(session));

                    });

            }).Do(x => { asserts.AssertSingleThread(); })
            .PopulateInto(_navigationItemsCache);

        NavigationItems = _navigationItemsCache.AsObservableCache();

        // BufferInitial gathers the first burst of changes for 300 microseconds, then ToCollection
        // emits the full item list after each change.
        SelectedNavigationItemStream = NavigationItems.Connect().BufferInitial(TimeSpan.FromMicroseconds(300))
            .ToCollection()
            .SwitchMap(navigationItems =>
            {
                // An empty list yields a null selection rather than a fallback item.
                if(navigationItems.Count == 0)
                {
                    return Observable.Return<PanelNavigationItem?>(null);
                }
                return settingsService.Get(SettingsRegistry.SelectedPanelViewId).Select(selectedViewId =>
                {
                    // The saved id is parsed and matched against current items. For example, "-1"
                    // selects the all-queues item, while "42" with no queue 42, or unparsable
                    // text, falls back to the All item.
                    if(int.TryParse(selectedViewId, out var savedId))
                    {
                        return navigationItems.FirstOrDefault(x => x.Id == savedId) ?? _allNavigationItem;
                    }

                    return _allNavigationItem;
                });

            }).Do(selected =>
            {
                // Logging happens before DistinctUntilChanged, so repeated equal records are
                // logged but not re-emitted. Results are delivered on the main scheduler.
                _log.Debug("Get selected item {Item}", selected);
            }).DistinctUntilChanged()
            .ObserveOn(schedulerProvider.Main);


    }

    private IObservable<IChangeSet<PanelNavigationItem, int>> DefaultItemsChangeSet()
    {
        return Observable.Return(new[] { _allQueueNavigationItem, _allNavigationItem })
            .ToObservableChangeSet(x => x.Id);
    }

    /// <summary>
    /// Each queue's Name stream maps to an item labelled "Number Name" with the queue's Id, and
    /// Sort is the parsed number or 0. For example, number "800" and name "Sales" give "800 Sales"
    /// with Sort 800, and each new name replaces that Id's entry.
    /// </summary>
    private static IObservable<IChangeSet<PanelNavigationItem, int>> QueueItemsChangeSet(IMyPhoneSession session)
    {
        return session.State.QueuesRegistry.Queues.Connect()
            .MergeManyChangeSets(parent => parent.Name
                .Select(name =>
                    new PanelNavigationItem(PanelNavigationDestination.SpecificQueue, parent.Number + " " + name, parent.Id,
                        int.TryParse(parent.Number, out var sort) ? sort : 0)).ToObservableChangeSet(x => x.Id));
    }


    public IObservable<Unit> SetValue(PanelNavigationItem item)
    {
        _log.Debug("Save value {Item}", item);
        // The Id is stored as a string, the form the selection stream parses back with
        // int.TryParse.
        return _settingsService.Save(SettingsRegistry.SelectedPanelViewId, item.Id.ToString());

    }
}
