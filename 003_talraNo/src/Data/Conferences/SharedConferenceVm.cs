#region

using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Conferences.Factories;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

#endregion

namespace _talraNo.Data.Conferences;

public class SharedConferenceVm : ReactiveObject, IActivatableViewModel, IConfParticipantManager
{
    private readonly ReadOnlyObservableCollection<IConfParticipantItem> _items;
    private readonly IConferenceService _conferenceService;
    private readonly IConfParticipantItemFactory _itemsFactory;
    private readonly IActiveConferenceService _activeConferenceService;
    private readonly INavigationService _navigationService;
    private readonly Serilog.ILogger _logger;
    private readonly IObservable<ConferencePageArgs> _argsStream;
    private readonly IObservable<Conference> _confStream;
    private readonly IObservable<ResolvedConfSchedule> _confScheduleStream;
    [Reactive]
    public ConferencePageArgs Args { get; set; }
    [ObservableAsProperty]
    public Conference Conference { get; }
    [ObservableAsProperty]
    public bool IsVideo { get; }
    [ObservableAsProperty]
    public bool IsActive { get; }
    [ObservableAsProperty]
    public bool CanAddParticipantsToSchedule { get; }
    [ObservableAsProperty]
    public string? Name { get; }
    [ObservableAsProperty]
    public DateTimeOffset? StartTime { get; }
    [ObservableAsProperty]
    public DateTimeOffset? EndTime { get; }
    [ObservableAsProperty]
    public string? Pin { get; }
    public IObservableCache<IConfParticipantItem, ParticipantItemId> Participants { get; }
    public ReadOnlyObservableCollection<IConfParticipantItem> Items => _items;
    public ViewModelActivator Activator { get; } = new();

    public SharedConferenceVm(
        IConferenceService conferenceService,
        ILoggerFactory loggerFactory,
        IConfParticipantItemFactory itemsFactory,
        IActiveConferenceService activeConferenceService,
        INavigationService navigationService
    )
    {
        _logger = loggerFactory.Get<SharedConferenceVm>();
        _conferenceService = conferenceService;
        _itemsFactory = itemsFactory;
        _activeConferenceService = activeConferenceService;
        _navigationService = navigationService;
        // Null Args are filtered out, so nothing below runs until Args is set. Replay(1) with
        // RefCount shares the latest args with every subscriber while at least one is connected.
        _argsStream = this
            .WhenValueChanged(vm => vm.Args)
            .WhereNotNull()
            .Replay(1)
            .RefCount();
        _confStream = _argsStream
            .SwitchMap(args => conferenceService.GetConferenceStream(args.ProfileGuid, args.ConfId))
            .Replay(1)
            .RefCount();
        // Each new Args switches to a fresh schedule lookup, so results for older args are
        // dropped. If the stream fails it is logged, completes instead of erroring, and the user
        // is sent away from the page. Replay(1) lets Join and ApplyChange read the latest schedule
        // with Take(1).
        _confScheduleStream = _argsStream
            .SwitchMap(args =>
                conferenceService.GetResolvedScheduleStream(args.ProfileGuid, args.ScheduleId, args.Pin))
            .OnErrorComplete(e =>
            {
                _logger.Error(e, "Schedule stream failed");
                LeaveConference();
            })
            .Replay(1)
            .RefCount();
        Participants = CreateParticipantsSource();
        var itemsStream = CreateItemsStream(out _items);
        this.WhenActivated(subscriptions =>
        {
            Participants.DisposeWith(subscriptions);
            itemsStream.Subscribe().DisposeWith(subscriptions);
            _confStream
                .ToPropertyEx(this, vm => vm.Conference)
                .DisposeWith(subscriptions);
            var isConfActive = _confStream
                .WhereNotNull()
                .Select(conf => conf.IsActive)
                .DistinctUntilChanged()
                .Replay(1)
                .RefCount();
            isConfActive
                .ToPropertyEx(this, vm => vm.IsActive)
                .DisposeWith(subscriptions);
            _confStream
                .WhereNotNull()
                .Select(conf => conf.IsVideo())
                .DistinctUntilChanged()
                .ToPropertyEx(this, vm => vm.IsVideo)
                .DisposeWith(subscriptions);
            _confStream
                .WhereNotNull()
                .Select(conf => conf.Name)
                .ToPropertyEx(this, vm => vm.Name)
                .DisposeWith(subscriptions);
            _confStream
                .WhereNotNull()
                .Select(conf => conf.StartTime)
                .ToPropertyEx(this, vm => vm.StartTime)
                .DisposeWith(subscriptions);
            _confStream
                .WhereNotNull()
                .Select(conf => conf.EndTime)
                .ToPropertyEx(this, vm => vm.EndTime)
                .DisposeWith(subscriptions);
            _confStream
                .WhereNotNull()
                .Select(conf => conf.Pin.Value)
                .ToPropertyEx(this, vm => vm.Pin)
                .DisposeWith(subscriptions);
            // Fires once when the conference goes from present to null, which means it ended or
            // was removed while the page was open. The backstack is cleared to the roots before
            // going back, so the user does not land on a page for a conference that no longer
            // exists.
            _confStream
                .PrevAndCurrent()
                .Where(prevCurr => prevCurr is { Item1: not null, Item2: null })
                .Take(1)
                .Subscribe(_ =>
                {
                    _navigationService.ClearBackstackToRoots();
                    _navigationService.GoBack();
                })
                .DisposeWith(subscriptions);
            var isEmailCalendar = _confScheduleStream
                .Select(schedule => schedule?.Schedule.CalendarType == CalendarType.Email)
                .DistinctUntilChanged();
            // Adding to the schedule is allowed only when the call is not live and the schedule
            // comes from an email calendar. A missing schedule counts as not email, so the value
            // is false.
            isConfActive.CombineLatest(isEmailCalendar, (isConfActive, isEmailCalendar) => !isConfActive && isEmailCalendar)
                .OnErrorComplete(e =>
                {
                    _logger.Error(e, "CanAddParticipantsStream failed");
                    LeaveConference();
                })
                .ToPropertyEx(this, vm => vm.CanAddParticipantsToSchedule)
                .DisposeWith(subscriptions);
        });
    }

    public IObservable<OperationResult<JoinResult>> Join()
    {
        // A private conference of the user's own is joined by dialling its PIN directly, without
        // waiting for the schedule.
        if (Conference is { IsMyPrivate: true })
            return _conferenceService.GetNumberToJoin(
                    Conference.ProfileGuid,
                    Conference.Pin
                )
                .Select(number => OperationResult<JoinResult>.Success(new JoinResult.NavigateToDialer(number)));
        // Reads only the current schedule. A video conference can be joined only through its join
        // link, and without one the result is a failure rather than a fallback to dialling.
        return _confScheduleStream
            .Take(1)
            .SwitchMap(resolvedSchedule =>
            {
                if (resolvedSchedule == null)
                    return RxExtensions.ReturnFailure<JoinResult>(new Exception("Schedule not found"));
                if (IsVideo)
                {
                    if (resolvedSchedule.Schedule.JoinUrl != null)
                        return RxExtensions.ReturnSuccess<JoinResult>(
                            new JoinResult.OpenUrl(resolvedSchedule.Schedule.JoinUrl)
                        );
                    return RxExtensions.ReturnFailure<JoinResult>(new Exception("No join link for video conference"));
                }

                return _conferenceService.GetNumberToJoin(
                        resolvedSchedule.Schedule.ProfileGuid,
                        resolvedSchedule.Schedule.Pin
                    )
                    .Select(number => OperationResult<JoinResult>.Success(new JoinResult.NavigateToDialer(number)));
            });
    }

    private IObservableCache<IConfParticipantItem, ParticipantItemId> CreateParticipantsSource()
    {
        var conf = _confStream;
        var confSchedule = _confScheduleStream;
        // A new inner pipeline is built for each Args and swapped in by SwitchChangeSet, so items
        // created for the previous conference are disposed by DisposeMany. Items already present
        // are updated in place by id instead of being recreated.
        return _argsStream
            .Select(args =>
                conf.CombineLatest(
                        confSchedule,
                        MergeParticipants
                    )
                    .ToChangeSetStream(
                        p => p.Id
                    )
                    .TransformWithInlineUpdate(
                        p => _itemsFactory.Create(args.ProfileGuid, p, IsVideo),
                        (item, p) => item.Update(p)
                    )
                    .DisposeMany()
            )
            .SwitchChangeSet()
            .OnErrorComplete(e =>
            {
                _logger.Error(e, "Participants stream failed");
                LeaveConference();
            })
            .AsObservableCache();
    }

    private IObservable<IChangeSet<IConfParticipantItem, ParticipantItemId>> CreateItemsStream(
        out ReadOnlyObservableCollection<IConfParticipantItem> items
    )
    {
        // Sort order: the current user first, then live conference participants, then by title.
        // AutoRefresh re-sorts when a title changes.
        var comparer = OrderedComparer<IConfParticipantItem>
            .OrderByDescending(item => item.IsMe)
            .ThenByDescending(item => item.IsConfParticipant)
            .ThenBy(item => item.Title);
        return Participants
            .Connect()
            .AutoRefresh(item => item.Title)
            .SortAndBind(out items, comparer)
            .OnErrorComplete(e => { _logger.Error(e, "Items stream failed"); });
    }

    /// <summary>
    /// Merges the live call with the scheduled invite list so each person appears once. Either side
    /// may be null: with neither, the result is empty; with one, only that side's people are
    /// listed. When both exist, live participants come first and schedule entries are added after
    /// them.
    /// </summary>
    private static IReadOnlyCollection<IConfParticipant> MergeParticipants(
        Conference conf,
        ResolvedConfSchedule schedule
    )
    {
        if (conf == null && schedule == null) return ImmutableList<IConfParticipant>.Empty;
        if (conf == null && schedule != null)
            return schedule.AllParticipants.Select(p => (IConfParticipant)new IConfParticipant.Schedule(p))
                .ToImmutableList();
        if (conf != null && schedule == null)
            return conf.Participants.Select(p => (IConfParticipant)new IConfParticipant.Conference(p))
                .ToImmutableList();
        var confParticipants = conf.Participants.Select(p => (IConfParticipant)new IConfParticipant.Conference(p))
            .ToList();
        foreach (var p in schedule.AllParticipants)
        {
            // A scheduled invitee counts as already in the call when any of their non-email
            // contact values equals a live participant's Number. Email items are skipped because
            // live participants are matched by number only. For example, an invitee with an email
            // and a phone number that is dialled in is listed once, as a conference participant.
            var isInConference = p.Items
                .Where(ci => ci.Type != CommunicationType.Email)
                .Any(ci => conf.Participants.Any(cp => cp.Number == ci.Value));
            if (isInConference)
                continue;
            confParticipants.Add(new IConfParticipant.Schedule(p));
        }

        return confParticipants;
    }

    /// <summary>
    /// Clears the backstack to the roots, then goes back if possible, otherwise opens the
    /// conference list, so the user never stays on a broken page.
    /// </summary>
    private void LeaveConference()
    {
        _navigationService.ClearBackstackToRoots();
        if (_navigationService.CanGoBack)
            _navigationService.GoBack();
        else
            _navigationService.NavigateToConferenceListPage();
    }

    IObservable<ContactSelectionSettings?> IConfParticipantManager.GetContactSelectionSettingsStream()
    {
        return _argsStream
            .WhereNotNull()
            .SwitchMap(args => _conferenceService.ServerCallsToParticipantsStream(args.ProfileGuid))
            .Take(1)
            .Select(serverCallsToParticipants =>
            {
                var participants = Participants.Items
                    .Select(p => p.SelectedParticipant)
                    .SelectNotNull(ci => ci)
                    .ToReadOnlyList();
                // Returns null when the conference is neither active nor open to schedule edits,
                // meaning no contact selection is offered. Calls to all contacts are shown when
                // the conference is live, or for a non-video schedule when the server calls
                // participants. Otherwise contacts that can only be called are hidden.
                if (IsActive || CanAddParticipantsToSchedule)
                    return new ContactSelectionSettings(
                        participants,
                        false,
                        IsActive || !IsVideo && serverCallsToParticipants
                            ? ContactFiltrationMode.NumbersOrEmails
                            : ContactFiltrationMode.EmailsOnly
                    );
                return null;
            });
    }

    public IObservable<Unit> ApplyChange(IReadOnlyList<SelectedParticipant> selectedParticipants)
    {
        // Takes one value from each stream and pairs them. A null conference means there is
        // nothing to change. For an active conference, people are added to the live call, and the
        // schedule is edited as well when one exists. Both requests run together.
        return _confScheduleStream
            .Take(1)
            .Zip(_confStream.Take(1), (schedule, conf) =>
            {
                if (conf == null) return Observable.Return(Unit.Default);
                var changes = new List<IObservable<Unit>>();
                if (conf.IsActive)
                    changes.Add(AddParticipantsToActiveConference(conf, selectedParticipants));
                if (schedule != null)
                    changes.Add(
                        EditSchedule(
                            schedule.Schedule.ProfileGuid,
                            schedule.Schedule.Id,
                            schedule.Schedule.Pin,
                            schedule.Schedule.WmId,
                            selectedParticipants
                        )
                    );

                return changes.IsEmpty()
                    ? Observable.Return(Unit.Default)
                    : Observable.Zip(changes).SelectUnit();
            })
            .Switch();
    }

    private IObservable<Unit> EditSchedule(
        string profileGuid,
        ScheduleId scheduleId,
        ConferencePin schedulePin,
        WebMeetingId? webMeetingId,
        IReadOnlyList<SelectedParticipant> selectedParticipants
    )
    {
        return _conferenceService.ServerCallsToParticipantsStream(profileGuid)
            .Take(1)
            .SwitchMap(confCallToParticipants =>
            {
                // When the server does not call participants, only email items are sent to the
                // schedule, because phone items would have no effect there.
                var filteredParticipants = selectedParticipants
                    .Select(p => p with
                    {
                        Items = p.Items
                            .Where(ci => confCallToParticipants || ci.Type == CommunicationType.Email)
                            .ToReadOnlyList()
                    });
                return _conferenceService.AddParticipantsToSchedule(
                    profileGuid,
                    scheduleId,
                    schedulePin,
                    webMeetingId,
                    filteredParticipants
                );
            });
    }

    private IObservable<Unit> AddParticipantsToActiveConference(
        Conference conf,
        IEnumerable<SelectedParticipant> selectedParticipants
    )
    {
        // Only non-email numbers that are not already in the call are dialled, each one once. For
        // example, selecting numbers A and A, with B already in the call, dials just A.
        var participantsToAdd = selectedParticipants
            .SelectMany(p => p.Items
                .Where(ci => ci.Type != CommunicationType.Email)
                .Select(ci => ci.Value))
            .Except(conf.Participants.Select(p => p.Number))
            .Distinct()
            .ToImmutableArray();
        if (participantsToAdd.IsEmpty()) return Observable.Return(Unit.Default);
        // One failed add is logged with its number and does not stop the others. Each request is
        // wrapped as an operation result before the results are zipped.
        return participantsToAdd
            .Select(number => _activeConferenceService
                .AddParticipant(conf.ProfileGuid, conf.Pin, number)
                .ToOperationResult()
                .Do(
                    result => result.OnFailure(e =>
                        _logger.Error(e, "Failed to add participant {ConfParticipantNumber}", number)
                    )
                )
            )
            .Zip()
            .SelectUnit();
    }
}
