/*
 * Presents the panel's navigation list and derives from the chosen destination which views are
 * visible and where the team panel is laid out. The manager's items are sorted and bound to a
 * read-only collection on the main thread. The user's selection is pushed back to the manager, and
 * the manager's own selection is restored whenever the list is rebound. All derived properties and
 * subscriptions exist only while the view model is activated. The settings dialog runs through an
 * interaction whose confirmed result is written to profile and global settings.
 */
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.CallForwarding.UI;
using _talraNo.Data.Extensions.Enums;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Util;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Unit = System.Reactive.Unit;

namespace _talraNo.Data.Panel.UI;

public class PanelFramePageVm : ReactiveObject, IActivatableViewModel
{
    private readonly Serilog.ILogger _logger;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IProfileSettingsService _profileSettingsService;
    private readonly ISettingsService _settingsService;

    /// <summary>
    /// Assigned by Bind when the constructor builds the pipeline, but it only fills while the
    /// activation block keeps that pipeline subscribed.
    /// </summary>
    private readonly ReadOnlyObservableCollection<PanelNavigationItem> _navigationItems;
    public ReadOnlyObservableCollection<PanelNavigationItem> NavigationItems => _navigationItems;

    /// <summary>
    /// A handler registered for this interaction shows the dialog and reports whether it was
    /// confirmed, together with the edited values.
    /// </summary>
    private readonly Interaction<Unit, InteractionResult<UpdatedPanelSettings>> _settingsInteraction = new();
    
    public IInteraction<Unit, InteractionResult<UpdatedPanelSettings>> SettingsInteraction => _settingsInteraction;

    public string DisplayProperty { get; } = "Translation";

    public ICommand OpenSettingsDialog { get; }

    [Reactive] public PanelNavigationItem? SelectedNavigationItem { get; set; }

    [ObservableAsProperty] public bool ShowMainView { get; }

    [ObservableAsProperty] public bool ShowExpandedView { get; }
    [ObservableAsProperty] public bool ShowTeamHierarchy { get; }

    [ObservableAsProperty] public TeamPanelLayout TeamPanelLayout { get; }

    public ViewModelActivator Activator { get; } = new();

    public PanelFramePageVm(
        IPanelNavigationManager panelNavigationManager,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IProfileRegistry profileRegistry,
        IProfileSettingsService profileSettingsService,
        ISettingsService settingsService
    )
    {
        _logger = loggerFactory.Get<PanelFramePageVm>();
        _profileRegistry = profileRegistry;
        _profileSettingsService = profileSettingsService;
        _settingsService = settingsService;

        // ObserveOn comes before Bind so that the bound collection is only changed on the main
        // thread; Replay(1).RefCount shares one upstream subscription and hands the latest change
        // set to late subscribers.
        var itemsStream = panelNavigationManager.NavigationItems.Connect()
            .SortBy(x => x.Sort, SortDirection.Ascending)
            .ObserveOn(schedulerProvider.Main)
            .Bind(out _navigationItems)
            .Replay(1)
            .RefCount();

        // WhenValueChanged emits the current value first, then each change. WhereNotNull keeps a
        // cleared selection from reaching the manager or the derived flags, so those keep their
        // last values.
        var selectedNavigationItemStream = this
            .WhenValueChanged(vm => vm.SelectedNavigationItem)
            .WhereNotNull()
            .Replay(1)
            .RefCount();

        // The dialog is raised on the main thread; a cancelled result completes at once, and a
        // confirmed one goes on to the save.
        OpenSettingsDialog = ReactiveCommand.CreateFromObservable(() =>
            _settingsInteraction
                .HandleOn(Unit.Default, schedulerProvider.Main)
                .SwitchMap(interactionResult =>
                    interactionResult.IsConfirmed switch
                    {
                        false => Observable.Return(Unit.Default),
                        true => SaveUpdatedPanelSettings(interactionResult.Output)
                    }));

        this.WhenActivated(subscriptions =>
        {
            // Each selection is handed to the manager, and SwitchMap drops a call still running
            // when a newer selection arrives.
            selectedNavigationItemStream
                .SwitchMap(panelNavigationManager.SetValue)
                .Subscribe()
                .DisposeWith(subscriptions);

            // The main view is shown for every destination except Team.
            selectedNavigationItemStream
                .Select(item => item.Destination is not PanelNavigationDestination.Team)
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.ShowMainView)
                .DisposeWith(subscriptions);

            // True only when the destination is neither the default value nor Team. For example,
            // Team gives false, the default value gives false, and any other destination gives
            // true. It is shared because the team hierarchy and the layout both depend on it.
            var showExpandedViewStream = selectedNavigationItemStream
                .Select(value => value.Destination != default(PanelNavigationDestination)
                                 && value.Destination != PanelNavigationDestination.Team)
                .DistinctUntilChanged()
                .Replay(1)
                .RefCount();

            showExpandedViewStream
                .ToPropertyEx(this, vm => vm.ShowExpandedView)
                .DisposeWith(subscriptions);

            // The setting is reloaded whenever the active profile changes, dropping any earlier
            // load; with no active profile it falls back to true.
            var showTeamHierarchyStream = _profileRegistry.GetActiveProfileGuidStream()
                .SwitchMap(currentProfileGuid => currentProfileGuid is not null
                    ? _profileSettingsService.Load(currentProfileGuid, ProfileSettingsRegistry.ShowTeamHierarchy)
                    : Observable.Return(true)
                );

            // The hierarchy is hidden only when the expanded view is on and the profile setting is
            // off; with the expanded view off it is shown whatever the setting says. CombineLatest
            // emits nothing until both sources have produced a value.
            showExpandedViewStream
                .CombineLatest(showTeamHierarchyStream, (showExpandedView, showTeamHierarchy) =>
                    !showExpandedView || showTeamHierarchy
                )
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.ShowTeamHierarchy)
                .DisposeWith(subscriptions);

            // Each time the sorted list changes, this reads the manager's current selection once,
            // so the selection is restored after the items are rebound. Take(1) stops later
            // emissions from the manager from overriding the user's choice, and Switch drops a
            // pending read when a newer list arrives. A read still pending (on its way to the main
            // thread) when the selection changes is dropped as well: it predates the user's choice.
            itemsStream
                .Select(_ => panelNavigationManager.SelectedNavigationItemStream.Take(1)
                    .ObserveOn(schedulerProvider.Main)
                    .TakeUntil(this.WhenAnyValue(vm => vm.SelectedNavigationItem).Skip(1)))
                .Switch()
                .BindTo(this, vm => vm.SelectedNavigationItem)
                .DisposeWith(subscriptions);

            // Maps the three flags to a layout. Team destination: main is false and expanded is
            // false, so team is true and the layout is Fullscreen. Default destination: main is
            // true and expanded is false, giving Bottom. Any other destination gives Right if the
            // hierarchy is shown and None if it is not.
            this.WhenAnyValue(
                    vm => vm.ShowTeamHierarchy,
                    vm => vm.ShowMainView,
                    vm => vm.ShowExpandedView,
                    (team, main, expanded)
                        =>
                        team switch
                        {
                            false => TeamPanelLayout.None,
                            true => expanded switch
                            {
                                true => TeamPanelLayout.Right,
                                false => main switch
                                {
                                    true => TeamPanelLayout.Bottom,
                                    false => TeamPanelLayout.Fullscreen
                                }
                            }
                        }
                )
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.TeamPanelLayout)
                .DisposeWith(subscriptions);
        });
    }

    /// <summary>
    /// Reads the active profile once. Without a profile nothing is saved, including the two global
    /// settings, because all four saves sit inside that branch. The saves run in their own
    /// subscription, so the returned unit completes right away and the command does not wait for
    /// them.
    /// </summary>
    private IObservable<Unit> SaveUpdatedPanelSettings(UpdatedPanelSettings updatedPanelSettings)
    {
        _profileRegistry.GetActiveProfileGuidStream()
            .Take(1)
            .SwitchMap(currentProfileGuid =>
                currentProfileGuid is null
                    ? Observable.Return(Unit.Default)
                    : Observable.Merge(
                        SaveUseCompactViewSetting(currentProfileGuid, updatedPanelSettings.UseCompactView),
                        SaveShowTeamHierarchySetting(currentProfileGuid, updatedPanelSettings.ShowTeamHierarchy),
                        SaveShowUnregisteredExtensionsSetting(updatedPanelSettings.ShowUnregisteredExtensions),
                        SaveSortExtensionsByNumberSetting(updatedPanelSettings.SortExtensionsByNumber)
                    )
            )
            .Subscribe();

        return Observable.Return(Unit.Default);
    }

    /// <summary>
    /// Stored under the active profile, so each profile keeps its own compact-view choice.
    /// </summary>
    private IObservable<Unit> SaveUseCompactViewSetting(string profileGuid, bool useCompactView)
    {
        return _profileSettingsService.Save(
                profileGuid,
                ProfileSettingsRegistry.UseCompactItems,
                useCompactView
            )
            .OnErrorComplete(ex => _logger.Error(ex, "Saving the 'UseCompactItems' setting failed."));
    }

    /// <summary>
    /// Writes the same profile key that the constructor loads for ShowTeamHierarchy, so after a
    /// save the active-profile load can deliver the new value and the visibility updates.
    /// </summary>
    private IObservable<Unit> SaveShowTeamHierarchySetting(string profileGuid, bool showTeamHierarchy)
    {
        return _profileSettingsService.Save(
                profileGuid,
                ProfileSettingsRegistry.ShowTeamHierarchy,
                showTeamHierarchy
            )
            .OnErrorComplete(ex => _logger.Error(ex, "Saving the 'ShowTeamHierarchy' setting failed."));
    }

    /// <summary>
    /// Goes to the global settings service rather than the profile service, so it applies to every
    /// profile.
    /// </summary>
    private IObservable<Unit> SaveShowUnregisteredExtensionsSetting(bool showUnregisteredExtensions)
    {
        return _settingsService.Save(
                SettingsRegistry.ShowUnregisteredExtensions,
                showUnregisteredExtensions
            )
            .OnErrorComplete(ex => _logger.Error(ex, "Saving the 'ShowUnregisteredExtensions' setting failed."));
    }

    /// <summary>
    /// The dialog's boolean is converted into the global extension sort order; as with the other
    /// saves, a failure is logged and swallowed.
    /// </summary>
    private IObservable<Unit> SaveSortExtensionsByNumberSetting(bool sortExtensionsByNumber)
    {
        // True maps to NumberAscending and false maps to NameAscending.
        ItemSortOrder order = sortExtensionsByNumber ? ItemSortOrder.NumberAscending : ItemSortOrder.NameAscending;

        return _settingsService.Save(
                SettingsRegistry.ExtensionsOrder,
                order
                )
            .OnErrorComplete(ex => _logger.Error(ex, "Saving the 'ExtensionsOrder' setting failed."));
    }
}
