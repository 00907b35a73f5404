/*
 * Builds the group filter list for the connected phone session, and loads and stores the selected
 * filter id per active profile. When a session connects, the user's number is read once, and each
 * BridgesInfo emission is turned into a fresh list: the localized "All" filter first, then every
 * bridge's groups, with the group named after the user's favorites marked as Favorites. Without a
 * session, only the "All" filter is offered. Each list is diffed into a SourceList, which is
 * sorted with GroupFilterComparer and bound to Items on the main scheduler. SavedFilterIdStream
 * reloads the stored id whenever the active profile changes, and SaveFilter queues writes to the
 * profile that is active at that moment.
 */
using System;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text.Json;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.Extensions;

public class GroupFilterItemSource : ReactiveObject
{
    private readonly IProfileSettingsService _profileSettingsService;
    private readonly ILogger _logger;
    // Stream of saved filters for a current profile. Keep live by using Publish() and RefCount().
    public IObservable<GroupFilterId> SavedFilterIdStream { get; }
    public ReadOnlyObservableCollection<GroupFilterItem> Items => _filterItems;

    /// <summary>
    /// Filled by Bind in the constructor; a sorted, read-only view of _source.
    /// </summary>
    private readonly ReadOnlyObservableCollection<GroupFilterItem> _filterItems;
    /// <summary>
    /// Each OnNext starts a save; SwitchMap drops a save that is still pending when a newer id
    /// arrives.
    /// </summary>
    private readonly Subject<GroupFilterId> _saveFilterSubj = new();
    /// <summary>
    /// Unsorted working list; only the session pipeline writes to it, through EditDiff.
    /// </summary>
    private readonly SourceList<GroupFilterItem> _source = new();

    public GroupFilterItemSource(IMyPhoneManager manager,
                                 IProfileRegistry profileRegistry,
                                 ISchedulerProvider schedulerProvider,
                                 ILocalizationService localizationService,
                                 IProfileSettingsService profileSettingsService,
                                 ILoggerFactory loggerFactory)
    {
        _profileSettingsService = profileSettingsService;
        _logger = loggerFactory.Get<GroupFilterItemSource>();

        // A one-element list holding the "All" filter; it heads every list built below and is the
        // whole list when no session exists.
        var defaultFilters = ImmutableList.Create(new GroupFilterItem(GroupFilterId.AllFilter, localizationService.GetString("t_GroupsAll/Text"), GroupFilterItem.FilterType.All))
                                          .ToReadOnlyList();

        // SwitchMap drops a pending load for the previous profile, and a null profile maps to
        // AllFilter. Publish and RefCount share one load among all subscribers while at least one
        // is subscribed; after the last one leaves, the next subscriber starts a fresh load.
        SavedFilterIdStream = profileRegistry.GetActiveProfileStream()
                                             .SwitchMap(profile => profile != null
                                                                       ? LoadFilterItem(profile.GUID)
                                                                       : Observable.Return(GroupFilterId.AllFilter))
                                             .DistinctUntilChanged()
                                             .Publish()
                                             .RefCount();

        // reload group filters on session or profile change
        profileRegistry.ConnectedSessionOrNullStream(manager)
               .SwitchMap(session =>
               {
                   if(session == null)
                   {
                       return Observable.Return(defaultFilters);
                   }

                   // Take(1) uses only the first MyInfo, so the favorites group name stays fixed
                   // for the life of that session.
                   return session.State
                                 .MyInfoStream
                                 .Take(1)
                                 .SwitchMap(myInfo =>
                                 {
                                     // For a user number "100", the favorites group is the one
                                     // named "___FAVORITES___100".
                                     var favoritesGroupName = "___FAVORITES___" + myInfo.Number;

                                     // Convert BridgeInfo to group filter items
                                     return session.State
                                                   .BridgesInfoStream
                                                   .Select(bridges =>
                                                   {
                                                       // Every bridges emission rebuilds the whole list
                                                       // from all groups of all bridges.
                                                       var groupFilters = bridges.SelectMany(bridge => bridge.Groups.Select(group =>
                                                                                 {
                                                                                     var groupDisplayName = group.GroupName;
                                                                                     var groupType        = GroupFilterItem.FilterType.Group;

                                                                                     if(groupDisplayName == favoritesGroupName)
                                                                                     {
                                                                                         groupDisplayName = localizationService.GetString("t_Favorites/Text");
                                                                                         groupType        = GroupFilterItem.FilterType.Favorites;
                                                                                     }

                                                                                     // The bridge prefix is added after the favorites
                                                                                     // rename, so bridge "B" with group "Sales" gives
                                                                                     // "B\Sales", and a favorites group gives "B\" plus
                                                                                     // the localized name.
                                                                                     if(group.BridgeName.IsNotEmpty())
                                                                                     {
                                                                                         groupDisplayName = $"{group.BridgeName}\\{groupDisplayName}";
                                                                                     }

                                                                                     // The id pairs the bridge number with the group id,
                                                                                     // so the same group id on two bridges yields two
                                                                                     // distinct filters.
                                                                                     return new GroupFilterItem(new GroupFilterId(bridge.BridgeNumber, group.GroupId), groupDisplayName, groupType);
                                                                                 }));

                                                       // AddRange on the immutable list returns a new list
                                                       // and leaves defaultFilters unchanged for later
                                                       // sessions.
                                                       return defaultFilters.AsImmutableList()
                                                                            .AddRange(groupFilters)
                                                                            .ToReadOnlyList();
                                                   });
                               });
               })
               .DistinctUntilChanged()
               .Subscribe(groupFilters =>
               {
                   _logger.Debug("Group filters: {GroupFilters}", groupFilters);
                   // EditDiff applies only the adds and removes needed to match the new list, so
                   // items equal to existing ones are kept rather than replaced.
                   _source.EditDiff(groupFilters);
               });

        // Sorting and binding run on the main scheduler, so Items changes only there.
        _source.Connect()
               .ObserveOn(schedulerProvider.Main)
               .Sort(GroupFilterComparer.Instance)
               .Bind(out _filterItems)
               .Subscribe();

        // saving filters
        _saveFilterSubj.SwitchMap(filter => profileRegistry.GetActiveProfileStream()
                                                           .Take(1)
                                                           .SwitchMap(profile => profile != null
                                                                                     ? SaveSelectedFilter(profile.GUID, filter)
                                                                                         .OnErrorComplete(e => _logger.Error(e, "Failed to save the profile"))
                                                                                     : Observable.Empty<Unit>()))
                       .Subscribe();
    }

    /// <summary>
    /// Fire-and-forget: returns before the setting is written.
    /// </summary>
    public void SaveFilter(GroupFilterId filterId)
    {
        _saveFilterSubj.OnNext(filterId);
    }

    private IObservable<Unit> SaveSelectedFilter(string profileGuid, GroupFilterId filter)
    {
        // A null id is stored as an empty string, and LoadFilterItem reads an empty string back as
        // AllFilter.
        var serializedFilter = filter != null
                                   ? JsonSerializer.Serialize(filter)
                                   : string.Empty;

        return _profileSettingsService.Save(profileGuid, ProfileSettingsRegistry.TeamsFilter, serializedFilter)
                                      .Do(_ => _logger.Debug("Saved filter {GroupFilterId}", filter));
    }

    private IObservable<GroupFilterId> LoadFilterItem(string profileGuid)
    {
        // Only the first stored value is used; later values from Load are ignored.
        return _profileSettingsService.Load(profileGuid, ProfileSettingsRegistry.TeamsFilter)
                                      .Take(1)
                                      .Select(serializedFilter =>
                                      {
                                          // An empty value, a null deserialization result and a
                                          // parse exception all give AllFilter, so bad stored data
                                          // never errors the stream.
                                          try
                                          {
                                              if(serializedFilter.IsEmpty())
                                              {
                                                  return GroupFilterId.AllFilter;
                                              }

                                              return JsonSerializer.Deserialize<GroupFilterId>(serializedFilter) ?? GroupFilterId.AllFilter;
                                          }
                                          catch(Exception e)
                                          {
                                              _logger.Error(e, "Failed to deserialize the saved filter");

                                              return GroupFilterId.AllFilter;
                                          }
                                      })
                                      .Do(filter => _logger.Debug("Loaded filter {GroupFilterId}", filter));
    }
}
