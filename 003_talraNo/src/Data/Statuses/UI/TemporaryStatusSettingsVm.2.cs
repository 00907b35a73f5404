using System.Collections.Immutable;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Profiles;
using _talraNo.Data.Statuses.UI.Enums;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using Destructurama.Attributed;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.Statuses.UI;

/// <summary>
/// Lets the user pick a temporary status from the active profile's forwarding profiles, a duration,
/// and an optional custom message; all streams start on activation and stop on deactivation.
/// </summary>
public sealed class TemporaryStatusSettingsVm : ReactiveObject, IActivatableViewModel
{
    private readonly ILogger _logger;
    private readonly ILocalizationService _localizationService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IFwProfilesService _fwProfilesService;
    private readonly ITemporaryStatusSettingsService _temporaryStatusSettingsService;

    private readonly IImmutableList<TemporaryStatusItem> DefaultStatusItemSource
        = ImmutableList.Create<TemporaryStatusItem>();

    private readonly string _connectionLostMessageText;

    private TemporaryStatusItem _selectedStatusItem;
    private TemporaryStatusDurationItem _selectedDurationItem;
    private string _customStatusMessage;
    private ObservableAsPropertyHelper<IImmutableList<TemporaryStatusItem>> _statusItemSource;
    private ObservableAsPropertyHelper<string> _currentStatus;

    [Reactive]
    public TemporaryStatusItem SelectedStatusItem
    {
        get => _selectedStatusItem;
        set => this.RaiseAndSetIfChanged(ref _selectedStatusItem, value);
    }

    [ObservableAsProperty]
    public IImmutableList<TemporaryStatusItem> StatusItemSource => _statusItemSource?.Value;

    [Reactive]
    public TemporaryStatusDurationItem SelectedDurationItem
    {
        get => _selectedDurationItem;
        set => this.RaiseAndSetIfChanged(ref _selectedDurationItem, value);
    }

    public IImmutableList<TemporaryStatusDurationItem> DurationItemSource { get; }

    [Reactive]
    public string CustomStatusMessage
    {
        get => _customStatusMessage;
        set => this.RaiseAndSetIfChanged(ref _customStatusMessage, value);
    }

    [ObservableAsProperty]
    public string CurrentStatus => _currentStatus?.Value;

    public ViewModelActivator Activator { get; }

    public TemporaryStatusSettingsVm(
        ILoggerFactory loggerFactory,
        ILocalizationService localizationService,
        IProfileRegistry profileRegistry,
        IFwProfilesService fwProfilesService,
        ITemporaryStatusSettingsService temporaryStatusSettingsService)
    {
        // Starts as an empty string so the bound text box never sees null before a stored message
        // arrives.
        CustomStatusMessage = string.Empty;

        _logger = loggerFactory.Get<TemporaryStatusSettingsVm>();
        _localizationService = localizationService;
        _profileRegistry = profileRegistry;
        _fwProfilesService = fwProfilesService;
        _temporaryStatusSettingsService = temporaryStatusSettingsService;

        // Gives the selection a placeholder before activation, because the status list only fills
        // once the profile stream emits.
        SelectedStatusItem = TemporaryStatusItem.Default();
        DurationItemSource = CreateDurationItemSource();
        // The first duration, fifteen minutes, is the default; this relies on the list never being
        // empty.
        SelectedDurationItem = DurationItemSource[0];

        Activator = new ViewModelActivator();
        // The status list is subscribed before the selection reset that reads it, so the first
        // item can be picked as soon as the list arrives.
        this.WhenActivated(subscriptions =>
        {
            ObserveStatuses(subscriptions);
            ReflectDurationItemSourceChanges(subscriptions);
            ReflectSelectedStatusItemChanges(subscriptions);
        });
    }

    /// <summary>
    /// Follows the active profile; SwitchMap drops the pending lookup for an old profile when the
    /// profile changes.
    /// </summary>
    private void ObserveStatuses(CompositeDisposable subscriptions)
    {
        // Take(1) reads one snapshot of forwarding profiles per profile change, so later edits to
        // those profiles do not refresh an open dialog. A failed read is logged and yields an
        // empty list, and no profile also yields an empty list.
        _profileRegistry
            .GetActiveProfileStream()
            .SwitchMap((Profile? currentProfile) =>
                currentProfile is not null
                    ? _fwProfilesService
                        .GetFwProfilesStream(currentProfile.Guid)
                        .Take(1)
                        .ToOperationResultWithValue()
                        .UnwrapSuccessfulOrDefault(
                            ex => _logger.Error(ex, "Failed to retrieve forwarding profiles for temporary statuses."),
                            ReadOnlyList<FwProfile>.Empty)
                    : Observable.Return(ReadOnlyList<FwProfile>.Empty))
            .DistinctUntilChanged()
            .Select(CreateStatusItemSource)
            .ToPropertyEx(
                this,
                vm => vm.StatusItemSource)
            .DisposeWith(subscriptions);
    }

    /// <summary>
    /// Feeds CurrentStatus; it yields null when there is no profile or the read fails. It is not
    /// called from the activation block.
    /// </summary>
    private void ObserveSettings(CompositeDisposable subscriptions)
    {
        _profileRegistry
            .GetActiveProfileStream()
            .SwitchMap(currentProfile =>
            {
                if (currentProfile is not null)
                {
                    return _temporaryStatusSettingsService
                        .GetCurrentStatusStream(currentProfile.Guid)
                        .UnwrapSuccessfulOrDefault(
                            ex => _logger.Error(ex, "Failed to retrieve temporary status settings."),
                            null);
                }

                return Observable.Return<string?>(null);
            })
            .DistinctUntilChanged()
            .ToPropertyEx(
                this,
                vm => vm.CurrentStatus)
            .DisposeWith(subscriptions);
    }

    /// <summary>
    /// Whenever the status list changes, the selection moves to its first item, or to the
    /// placeholder when the list is empty, so it never points into a list that has been replaced.
    /// </summary>
    private void ReflectDurationItemSourceChanges(CompositeDisposable subscriptions)
    {
        this
            .WhenValueChanged(vm => vm.StatusItemSource, true)
            .WhereNotNull()
            .Select(statusItemSource => statusItemSource.None()
                ? TemporaryStatusItem.Default()
                : statusItemSource[0])
            .BindTo(this, vm => vm.SelectedStatusItem)
            .DisposeWith(subscriptions);
    }

    /// <summary>
    /// Loads the stored custom message for the selected status type and writes it into
    /// CustomStatusMessage, replacing any text typed there. It becomes null when there is no
    /// profile or the read fails.
    /// </summary>
    private void ReflectSelectedStatusItemChanges(CompositeDisposable subscriptions)
    {
        this
            .WhenValueChanged(vm => vm.SelectedStatusItem)
            .WhereNotNull()
            .SwitchMap(selectedStatus =>
                _profileRegistry
                    .GetActiveProfileStream()
                    .SwitchMap(currentProfile =>
                    {
                        if (currentProfile is not null)
                        {
                            return _temporaryStatusSettingsService
                                .GetCustomStatusMessage(currentProfile.Guid, selectedStatus.Type)
                                .UnwrapSuccessfulOrDefault(
                                    ex => _logger.Error(
                                        ex, "Failed to retrieve a custom status message for {StatusType}.",
                                        selectedStatus.Type),
                                    null);
                        }

                        return Observable.Return<string?>(null);
                    }))
            .BindTo(this, vm => vm.CustomStatusMessage)
            .DisposeWith(subscriptions);
    }

    /// <summary>
    /// The Available type is left out, since a temporary status means being away from it. The rest
    /// are sorted by type, so the first entry, which becomes the default selection, is the lowest
    /// type.
    /// </summary>
    private static IImmutableList<TemporaryStatusItem> CreateStatusItemSource(
        ReadOnlyList<FwProfile> forwardingProfiles)
    {
        return ImmutableList.Create(
            forwardingProfiles
                .Select(forwardingProfile => new TemporaryStatusItem(
                    forwardingProfile.Id, forwardingProfile.Type, forwardingProfile.Name))
                .Where(forwardingProfile => forwardingProfile.Type
                    is not FwProfileType.Available)
                .OrderBy(forwardingProfile => forwardingProfile.Type)
                .ToArray());
    }

    /// <summary>
    /// Order matters, because the first entry is the default duration.
    /// </summary>
    private IImmutableList<TemporaryStatusDurationItem> CreateDurationItemSource()
    {
        return ImmutableList.Create<TemporaryStatusDurationItem>([
            new(TemporaryStatusDurationType.FifteenMinutes,
                _localizationService.GetString("t_OverrideProfile15min/Text")),
            new TemporaryStatusDurationItem(
                TemporaryStatusDurationType.ThirtyMinutes,
                _localizationService.GetString("t_OverrideProfile30min/Text")),
            new TemporaryStatusDurationItem(
                TemporaryStatusDurationType.OneHour,
                _localizationService.GetString("t_OverrideProfile1hour/Text")),
            new TemporaryStatusDurationItem(
                TemporaryStatusDurationType.TwoHours,
                _localizationService.GetString("t_OverrideProfile2hours/Text")),
            new TemporaryStatusDurationItem(
                TemporaryStatusDurationType.TwelveHours,
                _localizationService.GetString("t_OverrideProfile12hours/Text")),
            new TemporaryStatusDurationItem(
                TemporaryStatusDurationType.OneDay,
                _localizationService.GetString("t_OverrideProfile1day/Text")),
            new TemporaryStatusDurationItem(
                TemporaryStatusDurationType.TwoDays,
                _localizationService.GetString("t_OverrideProfile2days/Text")),
            new TemporaryStatusDurationItem(
                TemporaryStatusDurationType.OneWeek,
                _localizationService.GetString("t_OverrideProfile1week/Text"))
        ]);
    }
}
