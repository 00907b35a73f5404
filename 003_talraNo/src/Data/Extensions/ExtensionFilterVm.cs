using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Controls.Selectors;
using _talraNo.Data.Extensions.Helpers;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace _talraNo.Data.Extensions;

/// <summary>
/// Builds the colleague-list filter from search text, the selected group and the
/// unregistered-extensions setting, and stores the chosen group per account profile.
/// </summary>
public sealed class ExtensionFilterVm : ReactiveObject
{
    private readonly ILogger _logger;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ISettingsService _settingsService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IProfileSettingsService _profileSettingsService;

    private readonly GroupFilterItemSource _groupFiltersItemSource;
    private readonly SerializedSettingDescriptor<GroupFilterId> _filterIdSettingDescriptor;

    public ExtensionFilterVm(ILoggerFactory loggerFactory,
                             ISchedulerProvider schedulerProvider,
                             ISettingsService settingsService,
                             IProfileRegistry profileRegistry,
                             IProfileSettingsService profileSettingsService,
                             IAsserts asserts,
                             GroupFilterItemSource groupFiltersItemSource,
                             SerializedSettingDescriptor<GroupFilterId> filterIdSettingDescriptor)
    {
        _logger = loggerFactory.Get<ExtensionFilterVm>();
        _schedulerProvider = schedulerProvider;
        _settingsService = settingsService;
        _profileRegistry = profileRegistry;
        _profileSettingsService = profileSettingsService;

        _groupFiltersItemSource = groupFiltersItemSource;
        _filterIdSettingDescriptor = filterIdSettingDescriptor;

        FilterSelector = new DynamicSelectorVm<GroupFilterItem>(schedulerProvider, asserts);
    }

    public DynamicSelectorVm<GroupFilterItem> FilterSelector { get; }

    [Reactive]
    public string SearchText { get; set; } = string.Empty;

    /// <summary>
    /// The caller owns the returned disposable. Disposing it stops both item reflection and filter
    /// saving.
    /// </summary>
    public IDisposable Activate()
    {
        var subscriptions = new CompositeDisposable();

        ReflectItems(subscriptions);
        ReflectSelectedFilterChanges(subscriptions);

        return subscriptions;
    }

    /// <summary>
    /// Emits a new predicate when any input changes. The selected-item stream is requested with
    /// true, and predicates are delivered on the Single scheduler.
    /// </summary>
    public IObservable<Func<ExtensionItem, bool>> GetFilterStream()
    {
        return GetSearchTextStream().CombineLatest(FilterSelector.GetSelectedItemStream(true),
                                                   _settingsService.Get(SettingsRegistry.ShowUnregisteredExtensions),
                                                   (searchText, selectedFilter, showUnregistered) => ExtensionItemHelper.CreateFilter(searchText,
                                                                                                                                      showUnregistered,
                                                                                                                                      selectedFilter))
                                   .ObserveOn(_schedulerProvider.Single);
    }

    private void ReflectItems(CompositeDisposable subscriptions)
    {
        // Offered when there is no active profile: only the default filter, marked as the fallback
        // selection.
        var defaultItems = ImmutableArray.Create(new GroupFilterItem(_groupFiltersItemSource.DefaultFilter, FilterSelectionType.Fallback));

        IObservable<IImmutableList<GroupFilterItem>> items = _profileRegistry
                                                            .GetActiveProfileGuidStream()
                                                            .SwitchMap<string, IImmutableList<GroupFilterItem>>(profileGuid =>
                                                                       {
                                                                           if (profileGuid is null)
                                                                               return Observable.Return<IImmutableList<GroupFilterItem>>(defaultItems);

                                                                           return _groupFiltersItemSource
                                                                                 .FiltersStream
                                                                                 .CombineLatest(_profileSettingsService.Load(profileGuid, _filterIdSettingDescriptor),
                                                                                                (filters, loaded) =>
                                                                                                {
                                                                                                    // A stored id that no longer matches any filter
                                                                                                    // yields null, so the default filter becomes the
                                                                                                    // fallback instead.
                                                                                                    var selectedId = filters.FirstOrDefault(f => f.FilterId == loaded)?.FilterId;

                                                                                                    // At most one item is marked UserChoice or Fallback.
                                                                                                    // The rest are None.
                                                                                                    return filters.Select(f =>
                                                                                                                            {
                                                                                                                                var selectionType = FilterSelectionType.None;

                                                                                                                                if (f.FilterId == selectedId)
                                                                                                                                {
                                                                                                                                    selectionType = FilterSelectionType.UserChoice;
                                                                                                                                }
                                                                                                                                else if (selectedId is null && f.FilterId == _groupFiltersItemSource.DefaultFilter.FilterId)
                                                                                                                                {
                                                                                                                                    selectionType = FilterSelectionType.Fallback;
                                                                                                                                }

                                                                                                                                return new GroupFilterItem(f, selectionType);
                                                                                                                            })
                                                                                                                 .ToImmutableList();
                                                                                                });
                                                                       })
                                                            .ObserveOn(_schedulerProvider.Main);

        // Items are sorted by Type, then Name.
        FilterSelector
           .Activate(items, null, _comparer)
           .DisposeWith(subscriptions);
    }

    /// <summary>
    /// Saves only selections whose SelectionType is None. Items pre-marked UserChoice or Fallback
    /// come from loaded or default state, so persisting them would just write back what was loaded
    /// or save the fallback as a choice.
    /// </summary>
    private void ReflectSelectedFilterChanges(CompositeDisposable subscriptions)
    {
        // The first DistinctUntilChanged compares the id together with the selection type, so an
        // item changing only its marking still passes.
        FilterSelector.GetSelectedItemStream(false)
                      .DistinctUntilChanged(item => (item.FilterId, item.SelectionType))
                      .Where(item => item.SelectionType == FilterSelectionType.None)
                      .DistinctUntilChanged()
                      .SwitchMap(selectedFilter => _profileRegistry.GetActiveProfileGuidStream()
                                                                   .Take(1)
                                                                   .SwitchMap(profileGuid => profileGuid is null
                                                                                                 ? RxExtensions.EmptyUnit
                                                                                                 : SaveSelectedFilter(profileGuid, selectedFilter.FilterId)))
                      .Subscribe()
                      .DisposeWith(subscriptions);
    }

    /// <summary>
    /// Debounced by 300 ms on the main scheduler. Null text is dropped and an unchanged value does
    /// not re-emit.
    /// </summary>
    private IObservable<string> GetSearchTextStream()
    {
        return this.WhenValueChanged(vm => vm.SearchText)
                   .WhereNotNull()
                   .DistinctUntilChanged()
                   .Throttle(TimeSpan.FromMilliseconds(300), _schedulerProvider.Main, true);
    }

    /// <summary>
    /// A save error is logged and the stream completes instead of faulting, so the outer
    /// subscription survives and later selections are still saved.
    /// </summary>
    private IObservable<Unit> SaveSelectedFilter(string profileGuid, GroupFilterId? selectedFilterId)
    {
        return _profileSettingsService.Save(profileGuid, _filterIdSettingDescriptor, selectedFilterId)
                                      .OnErrorComplete(ex => _logger.Error(ex, "Saving the selected filter with Id = {GroupFilterId} failed.", selectedFilterId));
    }

    private static readonly SortExpressionComparer<GroupFilterItem> _comparer = SortExpressionComparer<GroupFilterItem>
                                                                               .Ascending(item => item.Type)
                                                                               .ThenByAscending(item => item.Name);
}
