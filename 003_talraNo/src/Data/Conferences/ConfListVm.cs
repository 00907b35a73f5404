using _talraNo.Data.Conferences;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;

namespace _talraNo.Data.Conferences;

public class ConfListVm : BaseReactiveActivatableVm
{
    public Interaction<Unit, InteractionResult> DeleteConfirmation { get; }

    private readonly IConferenceService _conferenceService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly INavigationService _navigationService;
    private readonly ReadOnlyObservableCollection<Conference> _items;
    private readonly SortAndBindOptions _sortAndBindOptions;

    [ReactiveUI.Fody.Helpers.Reactive] public string SearchText { get; set; }

    public ReadOnlyObservableCollection<Conference> Items => _items;
    public ICommand Schedule { get; }
    public ICommand Open { get; }
    public ICommand Delete { get; }

    public ConfListVm(
        IConferenceService conferenceService,
        IProfileRegistry profileRegistry,
        INavigationService navigationService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IAsserts asserts) : base(schedulerProvider, loggerFactory.Get<ConfListVm>(), asserts)
    {
        this.InitInstanceCounter(this);

        _conferenceService = conferenceService;
        _profileRegistry = profileRegistry;
        _navigationService = navigationService;
        _sortAndBindOptions = new SortAndBindOptions { UseReplaceForUpdates = false, Scheduler = schedulerProvider.Main };
        DeleteConfirmation = new Interaction<Unit, InteractionResult>();
        SearchText = string.Empty;

        var itemsCache = new SourceCache<Conference, ConferenceId>(conf => conf.Id);
        itemsCache.Connect()
            .SortAndBind(out _items, new ConfComparer(), _sortAndBindOptions)
            .Subscribe();

        Schedule = ReactiveCommand.Create(() => _navigationService.NavigateToScheduleConferencePage());
        Open = ReactiveCommand.Create<Conference>(conf => _navigationService.NavigateToConferencePage(conf));
        Delete = CreateDeleteCommand();

        this.WhenActivated(subscriptions =>
        {
            PopulateItemsInto(itemsCache).DisposeWith(subscriptions);
        });
    }

    /// <summary>
    /// The service call runs only when the user confirms; a decline completes without deleting.
    /// Errors are shown in a dialog and the stream completes, so the command stays usable.
    /// </summary>
    private ReactiveUI.ReactiveCommand<Conference, Unit> CreateDeleteCommand() =>
        ReactiveUI.ReactiveCommand.CreateFromObservable((Conference item) =>
            DeleteConfirmation
                .HandleOn(Unit.Default, SchedulerProvider.Main)
                .SwitchMap(result => result.IsConfirmed
                    ? _conferenceService.DeleteConference(item.ProfileGuid, item.ScheduleId, item.Pin, item.Id,
                        item.ConfType, item.IsActive)
                    : Observable.Empty<Unit>())
                .OnErrorShowDialogAndComplete(this, nameof(Delete)));

    /// <summary>
    /// Orders active conferences first. Among the rest, those starting at or after Border come
    /// first, earliest first, followed by past ones, most recent first. A missing StartTime counts
    /// as MaxValue, so it sorts last among upcoming ones.
    /// </summary>
    private sealed class ConfComparer : IComparer<Conference>
    {
        /// <summary>
        /// Border is captured once, when the comparer is created, so the split between upcoming and
        /// past does not move as time passes unless it is reset.
        /// </summary>
        public DateTimeOffset Border { get; set; } = DateTimeOffset.UtcNow;

        public int Compare(Conference? x, Conference? y)
        {
            if (x == null && y != null) return -1;
            if (x != null && y == null) return 1;
            if (x == null && y == null) return 0;

            if (x.IsActive != y.IsActive)
            {
                return x.IsActive ? -1 : 1;
            }

            var xTime = x.StartTime ?? DateTimeOffset.MaxValue;
            var yTime = y.StartTime ?? DateTimeOffset.MaxValue;

            if (xTime >= Border && yTime >= Border)
            {
                var timeCompare = xTime.CompareTo(yTime);
                // The Id tie-break keeps the order total, so equal start times never compare as 0
                // for distinct conferences.
                return timeCompare != 0 ? timeCompare : x.Id.CompareTo(y.Id);
            }

            if (xTime < Border && yTime < Border)
            {
                var timeCompare = yTime.CompareTo(xTime);
                return timeCompare != 0 ? timeCompare : y.Id.CompareTo(x.Id);
            }

            if (xTime >= Border && yTime < Border)
                return -1;

            // This point is reached only when x is past and y is upcoming, so the result is 1. The
            // equality branch cannot be true, because the two times fall on opposite sides of
            // Border.
            return xTime == yTime ? y.Id.CompareTo(x.Id) : 1;
        }
    }

    private IDisposable PopulateItemsInto(SourceCache<Conference, ConferenceId> itemsCache)
    {
        // A null SearchText is dropped, so the previous filter stays in place. An empty string
        // keeps the filter active with the empty text.
        var confFilter = this.WhenValueChanged(vm => vm.SearchText, notifyOnInitialValue: true)
            .WhereNotNull()
            .Select(searchText => new Func<Conference, bool>(conf =>
                conf.Name.ContainsIgnoreCase(searchText)
                || conf.Description.ContainsIgnoreCase(searchText)));

        // When the active profile changes, SwitchChangeSet replaces the old profile's conferences
        // with the new ones. A null profile yields an empty stream, so nothing is emitted for it.
        return _profileRegistry.GetActiveProfileGuidStream()
            .Select(profileGuid => profileGuid is not null
                ? _conferenceService.GetConferencesStream(profileGuid)
                    .ToChangeSetStream(conf => conf.Id)
                : Observable.Empty<IChangeSet<Conference, ConferenceId>>()
            )
            .SwitchChangeSet()
            .Filter(confFilter, true)
            .Do(_ => Asserts.AssertMainThread())
            .PopulateInto(itemsCache);
    }
}
