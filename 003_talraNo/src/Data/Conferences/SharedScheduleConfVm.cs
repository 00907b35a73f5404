using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using _talraNo.Data.Conferences.Factories;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Conferences
{
    public class SharedScheduleConfVm : ReactiveObject, IActivatableViewModel, IConfParticipantManager
    {
        public SharedScheduleConfVm(
            ILoggerFactory loggerFactory, 
            INavigationService navigationService,
            IConferenceService conferenceService, 
            IProfileRegistry profileRegistry,
            IMyPhoneManager myPhoneManager,
            IConfParticipantItemFactory confParticipantItemFactory)
        {
            _logger = loggerFactory.Get<SharedScheduleConfVm>();
            _navigationService = navigationService;
            _itemFactory = confParticipantItemFactory;
            MinStartDate = DateTimeOffset.Now;
            var minRecommendedTime = ConferenceHelpers.GetRecommendedStartTime();
            SelectedStartDate = minRecommendedTime;
            SelectedStartTime = minRecommendedTime.TimeOfDay;
            RemoveParticipant = ReactiveCommand.Create<string>(id => SelectedParticipants.RemoveKey(id));

            var itemsStream = GetItemsStream(out _participants);
            this.WhenActivated(subscriptions =>
            {
                _counter.DisposeWith(subscriptions);
                itemsStream.Subscribe().DisposeWith(subscriptions);

                // Combining date and time: when no date is selected the start time is null, and a
                // default value is also mapped to null so the end time stays empty.
                this
                    .WhenAnyValue(vm => vm.SelectedStartDate, vm => vm.SelectedStartTime, (date, time) => date?.SetTimeOfDay(time))
                    .Select(d => d == default(DateTimeOffset) ? null : d)
                    .DistinctUntilChanged()
                    .ToPropertyEx(this, vm => vm.StartTime)
                    .DisposeWith(subscriptions);

                // End time is start plus Duration minutes, e.g. 10:00 with the default 30 gives
                // 10:30; it stays null until a start time exists.
                this
                    .WhenAnyValue(vm => vm.StartTime, vm => vm.Duration, (startTime, durationMinutes) => startTime == null || startTime == default(DateTimeOffset) ? (DateTimeOffset?)null : startTime.Value.AddMinutes(durationMinutes))
                    .DistinctUntilChanged()
                    .ToPropertyEx(this, vm => vm.EndTime)
                    .DisposeWith(subscriptions);

                // Only the first active profile is used for loading. Without a profile the page is
                // left and nothing is produced, so ConfTemplate stays null.
                profileRegistry
                    .GetActiveProfileGuidStream()
                    .Take(1)
                    .SwitchMap(profileGuid =>
                    {
                        if (profileGuid == null)
                        {
                            LeaveConferencePage();
                            return Observable.Empty<ResolvedConfSchedule>();
                        }

                        // The template request waits for the connection and restarts on each
                        // reconnect, dropping any request still in flight.
                        return myPhoneManager
                            .WhenConnected(profileGuid)
                            .SwitchMap(_ => conferenceService.GetConferenceTemplate(profileGuid, ReadOnlyList<string>.Empty));
                    })
                    .OnErrorComplete(e =>
                    {
                        _logger.Error(e, "Failed to get conference template");
                        LeaveConferencePage();
                    })
                    .ToPropertyEx(this, vm => vm.ConfTemplate)
                    .DisposeWith(subscriptions);

                // Pin follows the template's schedule and is only set once a template has arrived.
                this
                    .WhenValueChanged(vm => vm.ConfTemplate)
                    .WhereNotNull()
                    .Select(confTemplate => confTemplate.Schedule.Pin.Value)
                    .ToPropertyEx(this, vm => vm.Pin)
                    .DisposeWith(subscriptions);

                // Template loads reset the selected date and time to the template's start,
                // overriding the recommended start set in the constructor.
                var confStream = this.WhenValueChanged(vm => vm.ConfTemplate)
                    .WhereNotNull();

                confStream
                    .Subscribe(confTemplate =>
                    {
                        // The template start time is shown in local time; the time of day is taken
                        // from that local value so date and time stay consistent.
                        var startDateTime = confTemplate!.Schedule.StartTime.ToLocalTime();
                        SelectedStartDate = startDateTime;
                        SelectedStartTime = startDateTime.TimeOfDay;
                    })
                    .DisposeWith(subscriptions);

                confStream
                    .Subscribe(confTemplate => { EnableAnnouncements = !confTemplate.Schedule.DisableUserInteractions; })
                    .DisposeWith(subscriptions);
                
                // Unlike the template load, this follows every profile change; without a profile,
                // server calls count as unavailable.
                var canAddEmailsOnlyStream = profileRegistry
                    .GetActiveProfileGuidStream()
                    .SwitchMap(profileGuid => profileGuid == null ? Observable.Return(false) : conferenceService.ServerCallsToParticipantsStream(profileGuid))
                    .DistinctUntilChanged();

                // Only e-mail participants are allowed when video is on or the server cannot call
                // participants.
                this.WhenValueChanged(vm => vm.IsVideo)
                    .CombineLatest(
                        canAddEmailsOnlyStream,
                        (isVideo, serverCalls) => isVideo || !serverCalls)
                    .ToPropertyEx(this, vm => vm.CanAddEmailsOnly)
                    .DisposeWith(subscriptions);

                // Skip the current profile so only a later switch navigates away to the conference
                // list.
                profileRegistry
                    .GetActiveProfileGuidStream()
                    .Skip(1)
                    .Subscribe(a => _navigationService.NavigateToConferenceListPage(true))
                    .DisposeWith(subscriptions);
            });
        }

        public ReactiveCommand<string, Unit> RemoveParticipant { get; }
        
        [ObservableAsProperty]
        public ResolvedConfSchedule? ConfTemplate { get; }
        
        [Reactive]
        public string ConfName { get; set; } = string.Empty;
        
        public DateTimeOffset MinStartDate { get; }

        [Reactive]
        public DateTimeOffset? SelectedStartDate { get; set; }

        [Reactive]
        public TimeSpan SelectedStartTime { get; set; }
        
        [ObservableAsProperty]
        public DateTimeOffset? StartTime { get; }
        
        [ObservableAsProperty]
        public DateTimeOffset? EndTime { get; }
        
        [Reactive]
        public int Duration { get; set; } = 30;
        
        [ObservableAsProperty]
        public string? Pin { get; }
        
        [Reactive]
        public bool EnableAnnouncements { get; set; }

        [Reactive]
        public bool IsVideo { get; set; }
        
        [ObservableAsProperty]
        public bool CanAddEmailsOnly { get; }
        
        [Reactive]
        public CalendarType CalendarType { get; set; }
        
        public ReadOnlyObservableCollection<ScheduleConfParticipantItem> Participants => _participants;
        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        private IObservable<IChangeSet<ScheduleConfParticipantItem, string>> GetItemsStream(out ReadOnlyObservableCollection<ScheduleConfParticipantItem> items)
        {
            // Replayed so every participant item created later gets the current e-mail-only flag
            // immediately, while one shared subscription is kept.
            var onlyEmailsStream = this
                .WhenValueChanged(vm => vm.CanAddEmailsOnly)
                .Replay(1)
                .RefCount();

            // When e-mails only are allowed, participants without any e-mail communication element
            // are hidden but stay in the selection.
            var allowedCommunicationElementsStream = onlyEmailsStream
                .Select<bool, Func<SelectedParticipant, bool>>(canAddEmailsOnly =>
                            selectedItems => !canAddEmailsOnly || selectedItems.Items.Any(ci => ci.Type == CommunicationType.Email));
            
            return SelectedParticipants
                .Connect()
                .Filter(allowedCommunicationElementsStream)
                .Transform(selectedParticipant => _itemFactory.CreateScheduleItem(selectedParticipant, onlyEmailsStream))
                .DisposeMany()
                .Bind(out items)
                .OnErrorComplete(ex =>
                {
                    _logger.Error(ex, "Items stream failed");
                    LeaveConferencePage();
                });
        }

        /// <summary>
        /// The back stack is first reduced to the root pages; going back is preferred, and the list
        /// page is opened only when there is nothing to go back to.
        /// </summary>
        private void LeaveConferencePage()
        {
            _navigationService.ClearBackstackToRoots();
            if (_navigationService.CanGoBack)
            {
                _navigationService.GoBack();
                return;
            }

            _navigationService.NavigateToConferenceListPage(false);
        }

        IObservable<ContactSelectionSettings> IConfParticipantManager.GetContactSelectionSettingsStream()
        {
            // Settings are built when subscribed, so they reflect the selection and the
            // e-mail-only flag at that moment.
            return RxExtensions.SingleFromAction(() => new ContactSelectionSettings(
                SelectedParticipants.Items.ToReadOnlyList(),
                true,
                CanAddEmailsOnly
                    ? ContactFiltrationMode.EmailsOnly
                    : ContactFiltrationMode.NumbersOrEmails));
        }

        public IObservable<Unit> ApplyChange(
            IReadOnlyList<SelectedParticipant> selectedParticipants)
        {
            return RxExtensions.EmptyFromAction<Unit>(
                () =>
                {
                    // Only the difference is applied: participants equal to one already held are
                    // left untouched, so their items are not recreated.
                    SelectedParticipants.EditDiff(selectedParticipants, (x, y) => x == y);
                });
        }
        
        private readonly ReadOnlyObservableCollection<ScheduleConfParticipantItem> _participants;
        
        private readonly ILogger _logger;
        private readonly INavigationService _navigationService;
        private readonly IConfParticipantItemFactory _itemFactory;
        private readonly InstanceCounter<SharedScheduleConfVm> _counter = new();

        /// <summary>
        /// Keyed by participant Id; adding a participant with an existing Id replaces the earlier
        /// entry.
        /// </summary>
        private readonly DynamicData.SourceCache<SelectedParticipant, string> SelectedParticipants = new DynamicData.SourceCache<SelectedParticipant, string>(item => item.Id);
    }
}
