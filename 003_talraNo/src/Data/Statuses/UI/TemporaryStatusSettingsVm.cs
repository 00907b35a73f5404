/*
 * Supplies the temporary status dialog with its choices: status items built from the active
 * profile's forwarding profiles, a fixed list of durations, and the custom message stored for the
 * selected status. The live subscriptions are made in WhenActivated and disposed with that
 * activation scope. They form a chain: a new status item list selects its first item, and each
 * selected item triggers a lookup of that status's custom message for the active profile, which is
 * written into CustomStatusMessage.
 */
using System.Collections.Immutable;
using Serilog;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData.Binding;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Profiles;
using _talraNo.Data.Statuses.UI.Enums;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Statuses.UI;

public sealed class TemporaryStatusSettingsVm : ReactiveObject, IActivatableViewModel
{
    private readonly ILogger _logger;
    private readonly ILocalizationService _localizationService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IFwProfilesService _fwProfilesService;
    private readonly ITemporaryStatusSettingsService _temporaryStatusSettingsService;

    private readonly IImmutableList<TemporaryStatusItem> _emptyStatusItemCollection = ImmutableList<TemporaryStatusItem>.Empty;

    [Reactive]
    public TemporaryStatusItem SelectedStatusItem { get; set; }

    [ObservableAsProperty]
    public IImmutableList<TemporaryStatusItem> StatusItemSource { get; }

    [Reactive]
    public TemporaryStatusDurationItem SelectedDurationItem { get; set; }

    public IImmutableList<TemporaryStatusDurationItem> DurationItemSource { get; }

    [Reactive]
    public string CustomStatusMessage { get; set; } = string.Empty;

    [ObservableAsProperty]
    public string CurrentStatus { get; }

    public ViewModelActivator Activator { get; }

    public TemporaryStatusSettingsVm(ILoggerFactory loggerFactory, ILocalizationService localizationService,
        IProfileRegistry profileRegistry, IFwProfilesService fwProfilesService, ITemporaryStatusSettingsService temporaryStatusSettingsService)
    {
        Activator = new ViewModelActivator();

        _logger = loggerFactory.Get<TemporaryStatusSettingsVm>();
        _localizationService = localizationService;
        _profileRegistry = profileRegistry;
        _fwProfilesService = fwProfilesService;
        _temporaryStatusSettingsService = temporaryStatusSettingsService;

        // Set before activation so the view has a status before any forwarding profiles arrive;
        // replaced once StatusItemSource emits.
        SelectedStatusItem = TemporaryStatusItem.Default();

        // Built before the selection below, which needs index 0 to exist: the fifteen-minute entry
        // is the initial choice.
        DurationItemSource = CreateDurationItemSource();
        SelectedDurationItem = DurationItemSource[0];

        // Runs each time the view activates; everything added to subscriptions is disposed on
        // deactivation, so the streams stop while the view is inactive.
        this.WhenActivated(subscriptions =>
        {
            ObserveStatuses(subscriptions);
            ReflectDurationItemSourceChanges(subscriptions);
            ReflectSelectedStatusItemChanges(subscriptions);
        });
    }

    private void ObserveStatuses(CompositeDisposable subscriptions)
    {
        // SwitchMap drops the lookup for a previous profile when the active profile changes; no
        // profile gives an empty list.
        _profileRegistry.GetActiveProfileStream()
            .SwitchMap(currentProfile => currentProfile == null
                ? Observable.Return(ReadOnlyList<FwProfile>.Empty)
                : _fwProfilesService.GetFwProfilesStream(currentProfile.Guid)
                    .Take(1)
                    .ToOperationResultWithValue()
                    .UnwrapSuccessfulOrDefault(
                        ex => _logger.Error(ex, $"Failed to retrieve forwarding profiles for temporary statuses."),
                        ReadOnlyList<FwProfile>.Empty))
            .DistinctUntilChanged()
            .Select(CreateStatusItemSource)
            .ToPropertyEx(this, vm => vm.StatusItemSource)
            .DisposeWith(subscriptions);
    }

    private void ObserveSettings(CompositeDisposable subscriptions)
    {
        _profileRegistry.GetActiveProfileStream()
            .SwitchMap(currentProfile =>
            {
                if(currentProfile == null)
                    return Observable.Return<string>(null);

                var firstMatchingStatus = _temporaryStatusSettingsService.GetCurrentStatusStream(currentProfile.Guid)
                    .UnwrapSuccessfulOrDefault(
                        ex => _logger.Error(ex, "Failed to retrieve temporary status settings."),
                        null);

                return firstMatchingStatus;
            })
            .DistinctUntilChanged()
            .ToPropertyEx(this, vm => vm.CurrentStatus)
            .DisposeWith(subscriptions);
    }

    private void ReflectDurationItemSourceChanges(CompositeDisposable subscriptions)
    {
        // WhenValueChanged starts with the current value, which is null before the first list
        // arrives and is filtered out.
        this.WhenValueChanged(vm => vm.StatusItemSource)
            .WhereNotNull()
            .Select(statusItemSource => statusItemSource.None() ? TemporaryStatusItem.Default() : statusItemSource[0])
            .BindTo(this, vm => vm.SelectedStatusItem)
            .DisposeWith(subscriptions);
    }

    private void ReflectSelectedStatusItemChanges(CompositeDisposable subscriptions)
    {
        this.WhenValueChanged(vm => vm.SelectedStatusItem)
            .WhereNotNull()
            .SwitchMap(selectedStatus =>
            {
                return _profileRegistry.GetActiveProfileStream()
                    .SwitchMap(currentProfile =>
                    {
                        // No active profile, or a failed lookup, yields null, which BindTo writes
                        // into CustomStatusMessage over the initial empty string or any typed
                        // text.
                        if(currentProfile == null)
                            return Observable.Return<string>(null);

                        var firstMatchingStatus = _temporaryStatusSettingsService.GetCustomStatusMessage(currentProfile.Guid, selectedStatus.Type)
                            .UnwrapSuccessfulOrDefault(
                                ex => _logger.Error(ex, "Failed to retrieve a custom status message for {StatusType}.", selectedStatus.Type),
                                null);

                        return firstMatchingStatus;
                    });
            })
            .BindTo(this, vm => vm.CustomStatusMessage)
            .DisposeWith(subscriptions);
    }

    /// <summary>
    /// Builds the selectable status list from the profile's forwarding profiles.
    /// </summary>
    private static IImmutableList<TemporaryStatusItem> CreateStatusItemSource(ReadOnlyList<FwProfile> forwardingProfiles)
    {
        // Maps every forwarding profile to an item, drops those of type Available and sorts by
        // type; OrderBy is stable, so one Available plus two profiles of the same other type gives
        // those two in their incoming order.
        var forwardProfileStatusItems = forwardingProfiles.Select(forwardingProfile => new TemporaryStatusItem(forwardingProfile.Id, forwardingProfile.Type, forwardingProfile.Name))
            .Where(forwardingProfile => forwardingProfile.Type != FwProfileType.Available)
            .OrderBy(forwardingProfile => forwardingProfile.Type)
            .ToArray();

        var result = forwardProfileStatusItems
            .ToImmutableList();

        return result;
    }

    private IImmutableList<TemporaryStatusDurationItem> CreateDurationItemSource()
    {
        // Eight fixed durations from fifteen minutes to one week, their labels resolved once
        // through the localization service when the view model is built.
        var durationItems = new[]
        {
            new TemporaryStatusDurationItem(TemporaryStatusDurationType.FifteenMinutes, _localizationService.GetString("t_OverrideProfile15min/Text")),
            new TemporaryStatusDurationItem(TemporaryStatusDurationType.ThirtyMinutes, _localizationService.GetString("t_OverrideProfile30min/Text")),
            new TemporaryStatusDurationItem(TemporaryStatusDurationType.OneHour, _localizationService.GetString("t_OverrideProfile1hour/Text")),
            new TemporaryStatusDurationItem(TemporaryStatusDurationType.TwoHours, _localizationService.GetString("t_OverrideProfile2hours/Text")),
            new TemporaryStatusDurationItem(TemporaryStatusDurationType.TwelveHours, _localizationService.GetString("t_OverrideProfile12hours/Text")),
            new TemporaryStatusDurationItem(TemporaryStatusDurationType.OneDay, _localizationService.GetString("t_OverrideProfile1day/Text")),
            new TemporaryStatusDurationItem(TemporaryStatusDurationType.TwoDays, _localizationService.GetString("t_OverrideProfile2days/Text")),
            new TemporaryStatusDurationItem(TemporaryStatusDurationType.OneWeek, _localizationService.GetString("t_OverrideProfile1week/Text")),
        };

        return durationItems.ToImmutableList();
    }

}
