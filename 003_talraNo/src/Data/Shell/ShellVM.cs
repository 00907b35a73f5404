/*
 * Builds the main shell view model. It holds the navigation page names, the toolbar commands, and
 * the badges and flags shown around the main window. The constructor stores its services, creates
 * the commands and builds the reactive streams. Nothing is subscribed until activation, when
 * WhenActivated binds each stream to an output property and ties every subscription to the
 * activation's CompositeDisposable, so deactivation tears them all down. Most per-profile streams
 * follow the same pattern: they map the active profile or its Guid to an inner stream and switch
 * to it, so changing profile drops the old inner subscription. A neutral value such as false, 0,
 * Disconnected or an empty list is used when there is no profile.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using _BRIVOLIA.Client.Util.Reactive;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Activation;
using _talraNo.Attributes;
using _talraNo.Controls;
using _talraNo.Data.BossSecretary;
using _talraNo.Data.CallHistory;
using _talraNo.Data.Chats;
using _talraNo.Data.Dialer;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.License;
using _talraNo.Data.Monitoring;
using _talraNo.Data.Network;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Profiles.Broadcast;
using _talraNo.Data.Queues;
using _talraNo.Data.Recordings;
using _talraNo.Data.Settings;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell.BLF;
using _talraNo.Data.Statuses;
using _talraNo.Data.Statuses.Models;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Data.Voicemail;
using _talraNo.Telephony;
using _talraNo.Themes;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using Microsoft.UI.Xaml.Navigation;

namespace _talraNo.Data.Shell
{
    /// <summary>
    /// Reactive view model for the application shell. Commands are usable right after construction,
    /// but every property marked with ObservableAsPropertyAttribute keeps its default value until
    /// the Activator is activated.
    /// </summary>
    public class ShellVM : ReactiveObject, IActivatableViewModel
    {
        /// <summary>
        /// Holds the same scheduler provider as the public SchedulerProvider field; the private
        /// copy is what the helper methods below use for Main and Single.
        /// </summary>
        private readonly ISchedulerProvider _schedulerProvider;

        private readonly ICallManager _callManager;
        private readonly IDialerModel _dialerModel;
        private readonly IMyPhoneManager _myPhoneManager;

        private readonly IAppActivatedEventService _appActivatedEventService;
        private readonly IBroadcastProvisioning _broadcastProvisioning;
        private readonly INavigationService _navigationService;
        private readonly IProfileRegistry _profileRegistry;
        private readonly IFwProfilesService _fwProfilesService;
        private readonly ILogger _log;
        private readonly ITemporaryStatusSettingsUpdateService _temporaryStatusSettingsUpdateService;
        /// <summary>
        /// Receives localized error texts when the queue-status or boss-secretary toggles fail. As
        /// a plain Subject it does not replay, so only subscribers present at the time of the
        /// failure see a message.
        /// </summary>
        private readonly Subject<string> _errorMessageSubject = new();
        private readonly IAsserts _asserts;
        private readonly ICallMonitoringService _callMonitoringService;
        private readonly IProfileDescriptionService _profileDescriptionService;
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// Asked for new temporary status settings by ProcessTemporaryStatusSettingsInteraction; a
        /// confirmed result carries the settings to save.
        /// </summary>
        private readonly Interaction<Unit, InteractionResult<TemporaryStatusSettings>> _temporaryStatusSettingsInteraction = new();
        /// <summary>
        /// The only mutable backing list for incoming-call rows; it is filled solely by the Bind at
        /// the end of itemsUpdatesStream and exposed read-only through IncomingCallListViewItems.
        /// </summary>
        private readonly ObservableCollectionExtended<BindingCallItem> _incomingCallListViewTarget = new();
        
        /// <summary>
        /// Public copies of several injected services, so bindings in the view can reach them; they
        /// refer to the same instances as the private fields where both exist.
        /// </summary>
        public readonly    IProfileRegistry      ProfileRegistry;
        public readonly    INavigationViewService NavigationViewService;
        public readonly    INavigationService NavigationService;
        public readonly    INotificationManager  NotificationManager;
        public readonly    ISchedulerProvider    SchedulerProvider;
        public readonly    IAppWindowManager     AppWindowManager;
        public readonly    IWindowFamilyManager  WindowFamilyManager;
        public readonly IThemeSelector ThemeSelector;

        /// <summary>
        /// Full type names of the navigation pages. DialerPage is compared against the current page
        /// type's FullName when deciding whether to show the incoming-call overlay, so it must
        /// match that page's namespace and class name exactly.
        /// </summary>
        public readonly string ChatListPage = "_talraNo.Data.Chats.UI.ChatListPage";
        public readonly string VoiceMailsPage = "_talraNo.Data.Voicemail.UI.VoiceMailsPage";
        public readonly string CallHistoryPage = "_talraNo.Data.CallHistory.UI.CallHistoryPage";
        public readonly string DialerPage = "_talraNo.Data.Dialer.UI.DialerPage";
        public readonly string ContactsPage = "_talraNo.Data.Contacts.UI.ContactsPage";
        public readonly string TeamPage = "_talraNo.Data.Extensions.UI.TeamPage";
        public readonly string SettingsMenuPage = "_talraNo.Data.Settings.UI.SettingsMenuPage";
        public readonly string ManagerPanel = "_talraNo.Data.Panel.UI.ManagerPanel";
        public readonly string ConferenceMenuPage = "_talraNo.Data.Conferences.UI.ConferenceMenuPage";

        /// <summary>
        /// Read-only wrapper over _incomingCallListViewTarget, created once in the constructor; it
        /// reflects changes to the inner list.
        /// </summary>
        public ReadOnlyObservableCollection<BindingCallItem> IncomingCallListViewItems;

        public IObservable<string> ErrorMessageStream
        {
            get => _errorMessageSubject;
        }

        public IInteraction<Unit, InteractionResult<TemporaryStatusSettings>> TemporaryStatusSettingsInteraction
        {
            get => _temporaryStatusSettingsInteraction;
        }

        /// <summary>
        /// Asks the user for a monitoring period when quality monitoring is off; the confirmed
        /// TimeSpan becomes the period passed to SetMonitoring.
        /// </summary>
        public IInteraction<Unit, InteractionResult<TimeSpan>> MonitorConnectionInteraction { get; } = new Interaction<Unit, InteractionResult<TimeSpan>>();
        /// <summary>
        /// Confirms turning quality monitoring off; a confirmed result calls SetMonitoring with a
        /// null period.
        /// </summary>
        public IInteraction<Unit, InteractionResult> DisableMonitorConnectionInteraction { get; } = new Interaction<Unit, InteractionResult>();

        public Interaction<Unit, InteractionResult> AboutDialogInteraction { get; } = new();

        public ViewModelActivator Activator { get; } = new();

        public MainWindowVm MainWindowVm { get; }

        /// <summary>
        /// Emits where the app should go once the license is accepted: Login with no profiles,
        /// Profiles when none is active, Dialer otherwise. It emits nothing while the license is
        /// not accepted.
        /// </summary>
        public IObservable<NavigateDestination> NavigateDestinationStream { get; }

        /// <summary>
        /// Wraps the blocking Shutdown call so it runs on the Single scheduler when subscribed, and
        /// delivers the Unit result on the Main scheduler.
        /// </summary>
        public IObservable<Unit> ShutdownCallManager() =>
            RxExtensions.SingleFromAction(() =>
                {
                    _callManager.Shutdown();
                    return Unit.Default;
                })
                .SubscribeOn(_schedulerProvider.Single)
                .ObserveOn(_schedulerProvider.Main);

        public BlfsVm BlfsVm { get; }

        public ReactiveCommand<Unit, Unit> ExitApp { get; }

        public ICommand ShowWindow { get; }
        public ICommand HideWindow { get; }
        public ICommand OpenWindow { get; }

        /// <summary>
        /// Places a call as soon as the dialer reports it can make calls. Only the first true value
        /// is used; if none arrives within 10 seconds on the Main scheduler, the timeout error goes
        /// to OnErrorComplete instead of reaching Subscribe, and no call is made.
        /// </summary>
        public void WaitUntilConnectedAndMakeCall(string number)
        {
            _dialerModel.CanMakeCallsStream
                .Where(x => x)
                .Take(1)
                .Timeout(TimeSpan.FromSeconds(10), SchedulerProvider.Main)
                .OnErrorComplete()
                .Subscribe(_ => _dialerModel.MakeCall(number));
        }

        /// <summary>
        /// Set in OnNavigated from the target page's NavigateAttribute and the navigation service's
        /// back stack.
        /// </summary>
        [Reactive]
        public bool IsBackEnabled { get; set; }

        /// <summary>
        /// Navigation menu item matching the current page; OnNavigated only overwrites it when a
        /// matching item exists.
        /// </summary>
        [Reactive]
        public object Selected { get; set; }

        public string TrayBarIconTooltip { get; }

        /// <summary>
        /// Scan accumulator for HandleFocusOnIncomingSetting. Notified maps each ringing call id to
        /// whether it has already been seen in an earlier emission, and Buff is scratch space for
        /// ids to remove. Equality and hashing use the default comparers of Dictionary and List,
        /// which compare references, so two states are equal only when they share the same
        /// collection instances.
        /// </summary>
        private struct FocusOnIncomingState : IEquatable<FocusOnIncomingState>
        {
            public FocusOnIncomingState(Dictionary<string, bool> Notified, List<string> Buff)
            {
                this.Notified = Notified;
                this.Buff = Buff;
            }

            public Dictionary<string, bool> Notified
            {
                get;
                set;
            }

            public List<string> Buff
            {
                get;
                set;
            }

            /// <summary>
            /// Produces a record-style text; the collections are printed through their own
            /// ToString, which for Dictionary and List gives the type name rather than the
            /// contents.
            /// </summary>
            public override string ToString()
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("FocusOnIncomingState");
                builder.Append(" { ");
                if (PrintMembers(builder))
                {
                    builder.Append(' ');
                }
                builder.Append('}');
                return builder.ToString();
            }

            /// <summary>
            /// Always returns true, so ToString always inserts a space before the closing brace.
            /// </summary>
            private bool PrintMembers(StringBuilder builder)
            {
                builder.Append("Notified = ");
                builder.Append((object)Notified);
                builder.Append(", Buff = ");
                builder.Append((object)Buff);
                return true;
            }

            public static bool operator !=(FocusOnIncomingState left, FocusOnIncomingState right)
            {
                return !(left == right);
            }

            public static bool operator ==(FocusOnIncomingState left, FocusOnIncomingState right)
            {
                return left.Equals(right);
            }

            public override int GetHashCode()
            {
                // Combines the two reference-based hashes; a null member contributes 0 through
                // EqualityComparer.Default.
                return EqualityComparer<Dictionary<string, bool>>.Default.GetHashCode(Notified) * -1521134295 + EqualityComparer<List<string>>.Default.GetHashCode(Buff);
            }

            public override bool Equals(object? obj)
            {
                return obj is FocusOnIncomingState && Equals((FocusOnIncomingState)obj);
            }

            public bool Equals(FocusOnIncomingState other)
            {
                // True only when both states hold the same Dictionary and the same List objects,
                // not when their contents match.
                return EqualityComparer<Dictionary<string, bool>>.Default.Equals(Notified, other.Notified) && EqualityComparer<List<string>>.Default.Equals(Buff, other.Buff);
            }

            public void Deconstruct(out Dictionary<string, bool> Notified, out List<string> Buff)
            {
                Notified = this.Notified;
                Buff = this.Buff;
            }
        }

        /// <summary>
        /// Set once in the constructor; the private setter is never used after that in this class.
        /// </summary>
        public ICommand AnswerCall { get; private set; }
        public ICommand DropCall { get; private set; }
        public ICommand DivertCall { get; }
        public ICommand CopyNumber { get; }
        public ReactiveCommand<Unit, Unit> ShowAboutDialog { get; }
        public ICommand AddProvisioningFile { get; }

        /// <summary>
        /// Properties with this attribute get their backing members from the Fody helper. Their
        /// values come from the ToPropertyEx calls inside WhenActivated, so before activation they
        /// read as default values.
        /// </summary>
        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public MyProfileHeader ProfileHeader { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public UserPictureState? UserPicture { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool IsChatAllowed { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool IsMyPhoneConnected { get; init; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool IsRingerMuted { get; init; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool IsCallForwardingAllowed { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public int MissedCallsCounter { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public int UnheardVoicemailsCounter { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public int UnreadChatsCounter { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool ShowRecordingsLink { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool ShowConfirmationDialogOnExit { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool IsVoicemailEnabled { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool IsQueueStatusAllowed { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool IsQueueStatusLoggedIn { get; set; }

        public ICommand ToggleQueueLoggedInStatus { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool IsBossSecretaryAllowed { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool IsBossSecretaryEnabled { get; set; }

        public ICommand ToggleBossSecretaryAvailability { get; }
        public ICommand SelectFwProfileCommand { get; }
        public ICommand ToggleRingerMuteCommand { get; }

        /// <summary>
        /// Forwarding profiles of the active profile; an empty list when no profile is active.
        /// </summary>
        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public ReadOnlyList<FwProfile>? FwProfiles { get; }

        public ICommand OpenCallForwardingSettings { get; }
        public ICommand OpenTemporaryStatusSettings { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool IsOverrideOfficeHoursSettingsAllowed { get; set; }

        public ICommand OpenOverrideOfficeHoursSettings { get; }
        public ICommand NavigateToProfiles { get; }
        public ICommand NavigateToGreetings { get; }

        public ReactiveCommand<Unit, Unit> TriggerQualityMonitoring { get; }

        /// <summary>
        /// Bound to the repository's monitoring status; TriggerQualityMonitoring reads the same
        /// source stream, not this property, to pick the dialog it shows.
        /// </summary>
        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public QualityMonitoringStatus QualityMonitorStatus { get; }

        public ICommand AcceptLicense { get; }
        public ICommand DeclineLicense { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool ShowLicenseOverlay { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public string? LicenseText { get; }

        /// <summary>
        /// True while every current call is ringing and the page rule in WhenActivated allows it;
        /// ShowFrame is always derived as its negation.
        /// </summary>
        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool ShowIncomingCallOverlay { get; }

        [ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute]
        public bool ShowFrame { get; }

        /// <summary>
        /// Stores the dependencies, creates every command, and declares the reactive pipelines.
        /// Most pipelines are only subscribed inside the WhenActivated block at the end, so
        /// building the view model starts no streams except those a command starts when executed.
        /// </summary>
        public ShellVM
        (
            MainWindowVm                   mainWindowVm,
            IThemeSelector                 themeSelector,
            IProfileRegistry               profileRegistry,
            IFwProfilesService             fwProfilesService,
            IQueueSettingsService          queueSettingsService,
            IWindowFamilyManager           windowFamilyManager,
            ILocalizationService           localizationService,
            IBossSecretarySettingsService  bossSecretarySettingsService,
            INavigationService             navigationService, 
            ISettingsService               settingsService,
            ISchedulerProvider             schedulerProvider,
            ICallInfoService               callInfoService,
            IDialerModel                   dialerModel,
            ICallItemFactory               callItemFactory,
            ICallHistoryMissedCallManager  callHistoryMissedCallManager,
            ILoggerFactory                 loggerFactory,
            IRecordingService              recordingService,
            IAppActivatedEventService      appActivatedEventService,
            ICallMonitoringRepository      callMonitoringRepository,
            BlfsVm                         blfsVm,
            IAppWindowManager              appWindowManager,
            IChatService                   chatService,
            IVoicemailRepository           voicemailRepository,
            IBroadcastProvisioning         broadcastProvisioning,
            IChatNotificationsManager      chatNotificationsManager,
            IUserPictureService            userPictureService,
            ICallManager                   callManager,
            INotificationManager           notificationManager,
            ILicenseService                licenseService,
            ITemporaryStatusSettingsUpdateService temporaryStatusSettingsUpdateService,
            IMyPhoneManager                myPhoneManager,
            IAsserts                       asserts,
            ICallMonitoringService         callMonitoringService,
            IProfileDescriptionService     profileDescriptionService,
            INavigationViewService         navigationViewService
        )
        {
            _fwProfilesService = fwProfilesService;
            ProfileRegistry = profileRegistry;
            NavigationViewService = navigationViewService;
            ThemeSelector = themeSelector;
            SchedulerProvider = schedulerProvider;
            _schedulerProvider = schedulerProvider;
            _profileRegistry = profileRegistry;
            _dialerModel = dialerModel;
            _callManager = callManager;
            // Logger scoped to ShellVM, used by the command error handlers and the helper methods.
            _log = loggerFactory.Get<ShellVM>();
            _temporaryStatusSettingsUpdateService = temporaryStatusSettingsUpdateService;
            AppWindowManager = appWindowManager;
            WindowFamilyManager = windowFamilyManager;
            NavigationService = navigationService;
            _navigationService = navigationService;
            _asserts = asserts;
            _callMonitoringService = callMonitoringService;
            _profileDescriptionService = profileDescriptionService;
            _settingsService = settingsService;
            _myPhoneManager = myPhoneManager;
            BlfsVm = blfsVm;
            _appActivatedEventService = appActivatedEventService;
            _broadcastProvisioning = broadcastProvisioning;
            NotificationManager = notificationManager;

            MainWindowVm = mainWindowVm;

            IncomingCallListViewItems = new ReadOnlyObservableCollection<BindingCallItem>(_incomingCallListViewTarget);

            // The string parameter is handed to the dialer's AnswerCall. The app switches to the
            // dialer page first, so the answered call is shown there.
            AnswerCall = ReactiveCommand.Create<string>(value =>
            {
                NavigationServiceExt.NavigateToDialer(NavigationService);
                _dialerModel.AnswerCall(value);
            });

            // Uses the dialer model's DropCall observable as the command body, with results
            // delivered on the Main scheduler.
            DropCall = ReactiveCommand.CreateFromObservable(dialerModel.DropCall, outputScheduler: schedulerProvider.Main);

            DivertCall = ReactiveCommand.Create<string>(number =>
            {
                NavigationServiceExt.NavigateToDialer(NavigationService);
                _dialerModel.DivertCall(number);
            });

            // Takes a single snapshot of the active profile. With no profile the command completes
            // with Unit and shows nothing; otherwise the temporary status dialog runs for that
            // profile's Guid.
            OpenTemporaryStatusSettings = ReactiveCommand.CreateFromObservable(() => profileRegistry.GetActiveProfileStream()
                .Take(1)
                .SwitchMap(currentProfile => currentProfile is not null
                    ? ProcessTemporaryStatusSettingsInteraction(currentProfile.Guid)
                    : Observable.Return(Unit.Default))
                .SelectUnit());

            // Opens the override office-hours page only when a profile is active; with none, the
            // command completes without navigating.
            OpenOverrideOfficeHoursSettings = ReactiveCommand.CreateFromObservable(() => profileRegistry.GetActiveProfileStream()
                .Take(1)
                .Do(currentProfile =>
                {
                    if (currentProfile is null)
                    {
                        return;
                    }

                    NavigationServiceExt.NavigateToOverrideOfficeHoursSettingsPage(navigationService);
                })
                .SelectUnit());

            // Same snapshot-and-check as above, leading to the call forwarding settings page.
            OpenCallForwardingSettings = ReactiveCommand.CreateFromObservable(() => profileRegistry.GetActiveProfileStream()
                .Take(1)
                .Do(currentProfile =>
                {
                    if (currentProfile is null)
                    {
                        return;
                    }

                    NavigationServiceExt.NavigateToCallForwardingSettingsPage(navigationService);
                })
                .SelectUnit());

            // Selects a forwarding profile for the active profile. A null argument throws inside
            // the selector, and this error, like any failure from SelectFwProfile, is logged by
            // the OnErrorComplete handler rather than surfacing as a command error.
            SelectFwProfileCommand = ReactiveCommand.CreateFromObservable<FwProfile, Unit>(fwProfile =>
                profileRegistry.ProfileGuidOrComplete(profileGuid =>
                    {
                        if (fwProfile == null)
                        {
                            throw new Exception("Forwarding profile is not assigned to the menu blf");
                        }

                        return _fwProfilesService.SelectFwProfile(profileGuid, fwProfile.Id);
                    })
                    .OnErrorComplete(e =>
                    {
                        _log.Error(e, "Failed to select the forwarding profile");
                    }));

            // Saves the mute flag to settings; IsRingerMuted reads the same setting, so the
            // property follows the saved value rather than being set here.
            ToggleRingerMuteCommand =
                ReactiveCommand.CreateFromObservable<bool, Unit>(value => settingsService.Save(SettingsRegistry.MuteRinger, value));

            // Looks at the profile list once: with no profiles it goes to the login page to add
            // one, otherwise to the profile list.
            NavigateToProfiles = ReactiveCommand.CreateFromObservable(() =>
                profileRegistry.GetProfilesStream()
                    .Take(1)
                    .Do(profiles =>
                    {
                        if (profiles.IsEmpty())
                        {
                            NavigationServiceExt.NavigateToLoginPage(navigationService);
                        }
                        else
                        {
                            NavigationServiceExt.NavigateToProfilesListPage(navigationService);
                        }

                    })
                    .Select(_ => Unit.Default)
            );

            // Shows the about dialog through its interaction, handled on the Main scheduler, and
            // completes with Unit whatever the dialog returns.
            ShowAboutDialog = ReactiveCommand.CreateFromObservable(() => AboutDialogInteraction
                .HandleOn(Unit.Default, schedulerProvider.Main)
                .SelectUnit());

            // Per-profile append/prepend setting, false with no active profile.
            // Publish().RefCount() lets every call item created by the factory share one upstream
            // subscription, which is disconnected when the last item unsubscribes.
            var prependStream = profileRegistry.GetActiveProfileStream()
                .Select(profile => profile != null
                    ? callInfoService.CreateAppendPrependSettingStream(profile.Guid)
                    : Observable.Return(false))
                .Switch()
                .Publish()
                .RefCount();

            // Passes the call list through only when every call rings; otherwise it emits an empty
            // list. For example, [ringing A, ringing B] stays as is, while [connected A, ringing
            // B] becomes empty, so the incoming-call list and overlay are only for calls still
            // waiting to be answered.
            var allCallsRingingStream = dialerModel.CallsItemsStream
                .Select(calls => calls.All(call => call.IsRinging)
                    ? calls
                    : Enumerable.Empty<CallItem>());

            // Diffs each list by call Id. The factory creates a row only for a new Id, an existing
            // row is updated in place via UpdateValue, and rows for missing Ids are removed.
            // Nothing flows until the Subscribe in WhenActivated.
            var itemsUpdatesStream = allCallsRingingStream
                .EditDiff(x => x.Id)
                .TransformWithInlineUpdate(
                    callItem => callItemFactory.Create(callItem, prependStream),
                    (item, update) => item.UpdateValue(update))
                .Bind(_incomingCallListViewTarget);

            var profileHeaderStream = _profileDescriptionService.CreateMyProfileHeaderStream();

            // Session status of the active profile; Disconnected when there is no profile or the
            // profile has no session.
            var sessionStatusStream = profileRegistry.GetActiveProfileStream()
                .Select(profile => profile != null
                    ? _myPhoneManager.GetSession(profile.Guid)
                        .SwitchMap(session => session != null
                            ? session.StatusStream
                            : Observable.Return(SessionStatus.Disconnected))
                    : Observable.Return(SessionStatus.Disconnected))
                .Switch();

            // StartWith(false) gives the connected flag a value before the session stream answers.
            var isMyPhoneConnectedStream = sessionStatusStream
                .Select(sessionStatus => sessionStatus == SessionStatus.Connected)
                .StartWith(false);

            // Adds the active profile's missed regular calls to the missed queue calls.
            // CombineLatest emits only after both sources have emitted, then on each change of
            // either; for example 3 regular and 2 queue calls give 5. With no profile the regular
            // part is 0.
            var missedCallsCountStream = profileRegistry.GetActiveProfileGuidStream()
                .Select(currentProfileGuid => currentProfileGuid == null
                    ? Observable.Return(0)
                    : callHistoryMissedCallManager.GetMissedRegularCallsCountStream(currentProfileGuid))
                .Switch()
                .CombineLatest(callHistoryMissedCallManager.MissedQueueCallsCountStream, (missedRegularCallsCount, missedQueueCallsCount) => missedRegularCallsCount + missedQueueCallsCount);

            var fwProfilesStream = profileRegistry.GetActiveProfileStream()
                .Select(profile => profile is not null
                    ? _fwProfilesService.GetFwProfilesStream(profile.Guid)
                    : Observable.Return(ReadOnlyList<FwProfile>.Empty))
                .Switch();

            // Whether the recordings link is shown; false with no active profile.
            var hasAccessToRecordingsList = profileRegistry.GetActiveProfileStream()
                .Select(profile => profile != null
                    ? recordingService.HasAccessToRecordingsList(profile.Guid)
                    : Observable.Return(false))
                .Switch();

            // A missing extension info counts as allowed; only a loaded info with AllowEditFwRules
            // false disables forwarding. With no profile Guid the result is false.
            var hasAccessToCallForwardingStream = profileRegistry.GetActiveProfileGuidStream()
                .Select(currentProfileGuid => currentProfileGuid != null
                    ? _myPhoneManager.MyInfoOrNullStream(currentProfileGuid)
                        .Select(currentExtensionInfo => currentExtensionInfo == null || currentExtensionInfo.AllowEditFwRules)
                    : Observable.Return(false))
                .Switch();

            // Voicemail is off without a connected session. If the session's capabilities say to
            // use voicemail availability, the flag comes from the extension info's VmailEnabled,
            // with a missing info treated as off; otherwise voicemail is on.
            var isVoicemailEnabledStream = profileRegistry.GetActiveProfileGuidStream()
                .Select(currentProfileGuid => currentProfileGuid != null
                    ? _myPhoneManager.ConnectedSessionOrNullStream(currentProfileGuid)
                        .SwitchMap(currentSession => currentSession == null
                            ? Observables.False
                            : currentSession.Capabilities.UseVoicemailAvailability
                                ? _myPhoneManager.MyInfoOrNullStream(currentProfileGuid)
                                    .Select(currentExtensionInfo => currentExtensionInfo != null && currentExtensionInfo.VmailEnabled)
                                : Observables.True)
                    : Observables.False)
                .Switch();

            // The command body is empty; executing it only produces the command's own execution
            // notifications.
            ExitApp = ReactiveCommand.Create(() => { });

            TrayBarIconTooltip = localizationService.GetAccessibilityText("main_nav_bar_icon");

            ShowWindow = ReactiveCommand.Create(AppWindowManager.BringToFrontActive);

            HideWindow = ReactiveCommand.Create(AppWindowManager.Hide);

            // Takes a string argument, passes it to PopupAsync and returns its bool result as the
            // command output.
            OpenWindow = ReactiveCommand.CreateFromTask<string, bool>(NavigationService.PopupAsync);

            NavigateToGreetings = ReactiveCommand.Create(NavigationService.NavigateToGreetingsPage);

            // Reads a dropped file and adds its content as a profile. Empty content is ignored
            // without navigating; otherwise the app moves to the dialer before the profile is
            // added. Read or add failures are logged and not rethrown, so the command does not
            // fault.
            AddProvisioningFile = ReactiveCommand.CreateFromTask<Windows.Storage.StorageFile>(async file =>
            {
                try
                {
                    var content = await FileUtils.GetContentAsync(file);

                    if (content.Length > 0)
                    {
                        NavigationServiceExt.NavigateToDialer(navigationService);
                        profileRegistry.AddProfile(content, true);
                    }
                }
                catch (Exception ex)
                {
                    _log.Error(ex, "Failed to add config file from d&d");
                }
            });

            // SwitchMap re-evaluates on every license change, so revoking acceptance stops
            // destination updates, and accepting again restarts them from the current profile
            // list.
            NavigateDestinationStream = licenseService.LicenseAcceptedStream
                .SwitchMap(accepted => accepted
                    ? _profileRegistry.GetProfilesStream()
                        .Select(profiles =>
                        {
                            if (profiles.IsEmpty())
                            {
                                return NavigateDestination.Login;
                            }

                            if (profiles.None(profile => profile.IsActive))
                            {
                                return NavigateDestination.Profiles;
                            }

                            return NavigateDestination.Dialer;
                        })
                    : Observable.Empty<NavigateDestination>());

            // Reads the monitoring status once. Enabled asks to disable it, then calls
            // TriggerMonitoring with a null period; Disabled asks for a period and passes it on.
            // Any other status completes without a dialog.
            TriggerQualityMonitoring = ReactiveCommand.CreateFromObservable(() =>
                callMonitoringRepository.StatusStream
                    .Take(1)
                    .SwitchMap(status =>
                    {
                        if (status == QualityMonitoringStatus.Enabled)
                        {
                            return DisableMonitorConnectionInteraction.HandleOn(Unit.Default, schedulerProvider.Main)
                                .SwitchMap(result => TriggerMonitoring(result.IsConfirmed, null));
                        }

                        if (status == QualityMonitoringStatus.Disabled)
                        {
                            return MonitorConnectionInteraction.HandleOn(Unit.Default, schedulerProvider.Main)
                                .SwitchMap(result => TriggerMonitoring(result.IsConfirmed, result.Output));
                        }

                        return RxExtensions.EmptyUnit;
                    }));

            // Accept and decline run the license call, move to the Main scheduler and log a
            // failure; the command itself completes with Unit either way.
            AcceptLicense = ReactiveCommand.CreateFromObservable(() => licenseService.AcceptLicense()
                .ObserveOn(schedulerProvider.Main)
                .ToOperationResult()
                .UnwrapAsUnit(ex => _log.Error(ex, "Failed to accept license")));

            DeclineLicense = ReactiveCommand.CreateFromObservable(() => licenseService.DeclineLicense()
                .ObserveOn(schedulerProvider.Main)
                .ToOperationResult()
                .UnwrapAsUnit(ex => _log.Error(ex, "Failed to decline license")));

            // Toggles the queue logged-in state for the active profile. A failure is both
            // published as localized text on ErrorMessageStream and logged.
            ToggleQueueLoggedInStatus = ReactiveCommand.CreateFromObservable(() => profileRegistry
                .ProfileGuidOrComplete(profileGuid => queueSettingsService.ToggleLoggedInStatus(profileGuid))
                .ObserveOn(schedulerProvider.Main)
                .UnwrapAsUnit(ex =>
                {
                    _errorMessageSubject.OnNext(localizationService.GetErrorText(ex));
                    _log.Error(ex, "Failed to toggle the queue status");
                }));

            ToggleBossSecretaryAvailability = ReactiveCommand.CreateFromObservable(() => bossSecretarySettingsService.ToggleBossSecretaryAvailability()
                .ObserveOn(schedulerProvider.Main)
                .UnwrapAsUnit(ex =>
                {
                    _errorMessageSubject.OnNext(localizationService.GetErrorText(ex));
                    _log.Error(ex, "Failed to toggle the boss-secretary availability");
                }));

            // Any failure to load boss-secretary settings is logged and replaced by
            // BossSecretarySettings.Disabled, so the related flags fall back to not allowed.
            var bossSecretarySettingsStream = bossSecretarySettingsService.GetSettingsStream()
                .UnwrapSuccessfulOrDefault(ex => _log.Error(ex, "Failed to retrieve boss-secretary settings"), BossSecretarySettings.Disabled);

            // Queue settings for the active profile, with QueueStatusSettings.Disabled used when
            // there is no profile or loading fails.
            var queueStatusSettingsStream = profileRegistry.GetActiveProfileGuidStream()
                .SwitchMap(profileGuid => profileGuid == null
                    ? Observable.Return(QueueStatusSettings.Disabled)
                    : queueSettingsService.GetSettingsStream(profileGuid)
                        .UnwrapSuccessfulOrDefault(ex => _log.Error(ex, "Failed to retrieve queue status settings"), QueueStatusSettings.Disabled));

            // Allowed only with a non-empty profile Guid, a session, and the
            // CanOverrideOfficeHours capability. The user must then belong to at least one group
            // whose role name is not exactly "users" (ordinal, case-sensitive). For example, roles
            // ["users", "managers"] give true, while ["users"] alone gives false.
            var isOverrideOfficeHoursAllowed = profileRegistry.GetActiveProfileGuidStream()
                .SwitchMap(profileGuid =>
                {
                    if (string.IsNullOrEmpty(profileGuid))
                    {
                        return Observable.Return(false);
                    }

                    return _myPhoneManager.GetSession(profileGuid)
                        .SwitchMap(session =>
                        {
                            if (session == null)
                            {
                                return Observable.Return(false);
                            }

                            if (!session.Capabilities.CanOverrideOfficeHours)
                            {
                                return Observable.Return(false);
                            }

                            return session.State.MyInfoStream
                                .Select(myInfo => myInfo.MyGroups.Items.Any(item => !item.RoleName.Equals("users")));
                        });
                });

            // Every subscription below is added to the activation's CompositeDisposable, so
            // deactivation disposes all of them together.
            this.WhenActivated(subscriptions =>
            {
                callMonitoringRepository.StatusStream
                    .ToPropertyEx(this, t => t.QualityMonitorStatus)
                    .DisposeWith(subscriptions);

                HandleAppActivation(subscriptions);

                // Activates the BLF view model for exactly as long as the shell is active.
                blfsVm.Activator.Activate()
                    .DisposeWith(subscriptions);

                // Subscribing here is what starts the diff pipeline and keeps
                // _incomingCallListViewTarget filled.
                itemsUpdatesStream
                    .Subscribe()
                    .DisposeWith(subscriptions);

                // Two-way link for AlwaysOnTop: the saved setting is pushed into MainWindowVm, and
                // later changes made on MainWindowVm are saved back.
                _settingsService.Get(SettingsRegistry.AlwaysOnTop)
                    .BindTo(MainWindowVm, t => t.AlwaysOnTop)
                    .DisposeWith(subscriptions);

                // Passing false skips the initial value, so the window's starting AlwaysOnTop is
                // not written straight back to settings.
                MainWindowVm.WhenValueChanged(vm => vm.AlwaysOnTop, false)
                    .SwitchMap(value => settingsService.Save(SettingsRegistry.AlwaysOnTop, value))
                    .Subscribe()
                    .DisposeWith(subscriptions);

                // Chat availability of the active profile, observed on Main; false when there is
                // no profile Guid.
                profileRegistry.GetActiveProfileGuidStream()
                    .SwitchMap(profileGuid => !profileGuid.IsNullOrEmpty()
                        ? chatService.GetChatAllowedStream(profileGuid)
                        : Observable.Return(false))
                    .ObserveOn(schedulerProvider.Main)
                    .ToPropertyEx(this, t => t.IsChatAllowed)
                    .DisposeWith(subscriptions);

                profileHeaderStream
                    .ToPropertyEx(this, t => t.ProfileHeader)
                    .DisposeWith(subscriptions);

                settingsService.Get(SettingsRegistry.MuteRinger)
                    .ToPropertyEx(this, t => t.IsRingerMuted)
                    .DisposeWith(subscriptions);

                hasAccessToCallForwardingStream
                    .ToPropertyEx(this, t => t.IsCallForwardingAllowed)
                    .DisposeWith(subscriptions);

                isVoicemailEnabledStream
                    .ToPropertyEx(this, t => t.IsVoicemailEnabled)
                    .DisposeWith(subscriptions);

                isMyPhoneConnectedStream
                    .ToPropertyEx(this, t => t.IsMyPhoneConnected)
                    .DisposeWith(subscriptions);

                fwProfilesStream
                    .ToPropertyEx(this, t => t.FwProfiles)
                    .DisposeWith(subscriptions);

                // Each counter asserts it is updated on the main thread before being written to
                // its UI-bound property.
                missedCallsCountStream
                    .Do(_ => _asserts.AssertMainThread())
                    .ToPropertyEx(this, t => t.MissedCallsCounter)
                    .DisposeWith(subscriptions);

                voicemailRepository.NewVoicemailsCountStream
                    .Do(_ => _asserts.AssertMainThread())
                    .ToPropertyEx(this, t => t.UnheardVoicemailsCounter)
                    .DisposeWith(subscriptions);

                chatNotificationsManager.UnreadConversationsCounterStream
                    .Do(_ => _asserts.AssertMainThread())
                    .ToPropertyEx(this, t => t.UnreadChatsCounter)
                    .DisposeWith(subscriptions);

                userPictureService.GetForCurrentProfile(true)
                    .ToPropertyEx(this, t => t.UserPicture)
                    .DisposeWith(subscriptions);

                hasAccessToRecordingsList
                    .ToPropertyEx(this, t => t.ShowRecordingsLink)
                    .DisposeWith(subscriptions);

                // Any existing call means exiting should ask for confirmation;
                // DistinctUntilChanged avoids re-raising the same value.
                callManager.CallsStream
                    .Select(calls => calls.IsNotEmpty())
                    .DistinctUntilChanged()
                    .ToPropertyEx(this, t => t.ShowConfirmationDialogOnExit)
                    .DisposeWith(subscriptions);

                licenseService.GetLicenceText()
                    .ObserveOn(schedulerProvider.Main)
                    .ToPropertyEx(this, t => t.LicenseText)
                    .DisposeWith(subscriptions);

                // The license overlay is the inverse of acceptance: it is visible until the
                // license is accepted.
                licenseService.LicenseAcceptedStream
                    .Select(accepted => !accepted)
                    .ToPropertyEx(this, t => t.ShowLicenseOverlay)
                    .DisposeWith(subscriptions);

                // When ringing calls appear, the overlay starts visible through StartWith(true).
                // Skip(1) drops the first page-type value, so after that the overlay follows
                // navigation: true on DialerPage, false on any other page. When the calls stop
                // being all ringing, it drops to false.
                allCallsRingingStream
                    .Select(ringingCalls => ringingCalls.Any())
                    .DistinctUntilChanged()
                    .SwitchMap(allRingingCalls =>
                    {
                        if (!allRingingCalls)
                        {
                            return Observable.Return(false);
                        }

                        return navigationService.CurrentPageTypeStream
                            .Select(pageType => pageType.FullName == DialerPage)
                            .Skip(1)
                            .StartWith(true)
                            .DistinctUntilChanged();
                    })
                    .DistinctUntilChanged()
                    .ToPropertyEx(this, t => t.ShowIncomingCallOverlay)
                    .DisposeWith(subscriptions);

                // ShowFrame mirrors the overlay with the opposite value, including the current
                // value at activation.
                this.WhenValueChanged(t => t.ShowIncomingCallOverlay)
                    .Select(showIncomingCallOverlay => !showIncomingCallOverlay)
                    .ToPropertyEx(this, t => t.ShowFrame)
                    .DisposeWith(subscriptions);

                // The queue settings stream is subscribed once for each property, so each binding
                // runs its own upstream subscription.
                queueStatusSettingsStream
                    .Select(settings => settings.IsAllowed)
                    .ToPropertyEx(this, t => t.IsQueueStatusAllowed)
                    .DisposeWith(subscriptions);

                queueStatusSettingsStream
                    .Select(settings => settings.IsLoggedIn)
                    .ToPropertyEx(this, t => t.IsQueueStatusLoggedIn)
                    .DisposeWith(subscriptions);

                bossSecretarySettingsStream
                    .Select(settings => settings.IsAllowed)
                    .ToPropertyEx(this, t => t.IsBossSecretaryAllowed)
                    .DisposeWith(subscriptions);

                bossSecretarySettingsStream
                    .Select(settings => settings.IsEnabled)
                    .ToPropertyEx(this, t => t.IsBossSecretaryEnabled)
                    .DisposeWith(subscriptions);

                isOverrideOfficeHoursAllowed
                    .ToPropertyEx(this, t => t.IsOverrideOfficeHoursSettingsAllowed)
                    .DisposeWith(subscriptions);

                // Must run inside activation so the focus behaviour shares the activation's
                // lifetime.
                HandleFocusOnIncomingSetting(subscriptions);
            });
        }

        /// <summary>
        /// Sets the back button from the page's NavigateAttribute, where GoBack can only narrow
        /// CanGoBack. Pages without the attribute rely on CanGoBack alone. If the page has no
        /// navigation menu item, the previous selection is kept.
        /// </summary>
        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            var attribute = e.Content.GetType().GetCustomAttribute(typeof(NavigateAttribute)) as NavigateAttribute;
            if (attribute != null)
            {
                IsBackEnabled = attribute.GoBack && NavigationService.CanGoBack;
            }
            else
            {
                IsBackEnabled = NavigationService.CanGoBack;
            }

            var selected = NavigationViewService.GetSelectedItem(e.SourcePageType);
            if (selected != null)
            {
                Selected = selected;
            }
        }

        /// <summary>
        /// Responds to protocol activations and broadcast provisioning. WithLatestFrom needs the
        /// active profile stream to have emitted at least once; protocol events that arrive before
        /// that are dropped.
        /// </summary>
        private void HandleAppActivation(CompositeDisposable subscriptions)
        {
            _appActivatedEventService.LastProtocolEventStream
                .WithLatestFrom(_profileRegistry.GetActiveProfileStream())
                .Subscribe(tuple =>
                {
                    var (protocolEvent, profile) = tuple;

                    switch (protocolEvent)
                    {
                        // Provisioning URLs and files only switch to the dialer here; the profile
                        // itself is added elsewhere.
                        case IAppActivationEvent.ProvisioningUrl:
                            NavigationServiceExt.NavigateToDialer(_navigationService);
                            break;
                        case IAppActivationEvent.File:
                            NavigationServiceExt.NavigateToDialer(_navigationService);
                            break;
                        // A phone number is opened in the dialer only when a profile is active;
                        // without one, the event still raises the window but nothing is dialed.
                        case IAppActivationEvent.PhoneNumber phoneNumberEvent:
                            if (profile is not null)
                            {
                                NavigationServiceExt.NavigateToDialer(_navigationService, phoneNumberEvent.Number, null, false, true);
                            }
                            break;
                    }

                    // Runs for every event that reaches this handler, including event types not
                    // matched by the switch.
                    AppWindowManager.BringToFrontActive();
                })
                .DisposeWith(subscriptions);

            // Moves to the Main scheduler before navigating, because the URL may be reported from
            // another thread.
            _broadcastProvisioning.UrlReceivedStream
                .ObserveOn(_schedulerProvider.Main)
                .Subscribe(_ =>
                {
                    NavigationServiceExt.NavigateToDialer(_navigationService);
                })
                .DisposeWith(subscriptions);
        }

        /// <summary>
        /// Shows the temporary status dialog on Main. If confirmed, it saves the returned settings
        /// for the given profile, and ThrowIfNull requires a confirmed result to carry settings. An
        /// update failure is logged and the stream still completes with Unit. A cancelled dialog
        /// only yields Unit.
        /// </summary>
        private IObservable<Unit> ProcessTemporaryStatusSettingsInteraction(string profileGuid) =>
            _temporaryStatusSettingsInteraction
                .HandleOn(Unit.Default, _schedulerProvider.Main)
                .SwitchMap(interactionResult => interactionResult.IsConfirmed
                    ? _temporaryStatusSettingsUpdateService
                        .Update(profileGuid, interactionResult.Output.ThrowIfNull())
                        .UnwrapAsUnit(ex =>
                        {
                            _log.Error(ex, "Failed to update temporary destination settings.");
                        })
                    : Observable.Return(Unit.Default));

        /// <summary>
        /// Does nothing unless the user confirmed. Otherwise it takes the current profile Guid once
        /// and calls SetMonitoring with the period (null to disable), logging the operation result.
        /// Without a profile it completes empty.
        /// </summary>
        private IObservable<Unit> TriggerMonitoring(bool confirmed, TimeSpan? period)
        {
            return confirmed
                ? _profileRegistry.GetActiveProfileGuidStream()
                    .Take(1)
                    .SwitchMap(profileGuid => profileGuid != null
                        ? _callMonitoringService.SetMonitoring(profileGuid, period)
                            .Do(result => _log.LogOperationResult(period, result, nameof(ICallMonitoringService.SetMonitoring)))
                        : Observable.Empty<OperationResult>())
                    .SelectUnit()
                : RxExtensions.EmptyUnit;
        }

        /// <summary>
        /// Raises the window when a new ringing call appears and the FocusOnIncomingCall setting is
        /// on. Only the first list in which a call id appears produces a true value, so one ringing
        /// call raises the window once, not on every update.
        /// </summary>
        private void HandleFocusOnIncomingSetting(CompositeDisposable subscriptions)
        {
            // Trace of the Scan below: [A] adds A:false, giving true and raising the window. A
            // later [A] flips A to true, giving false. Then [A, B] adds B:false, giving true
            // again. An update without A removes A, so a later call reusing that id counts as new.
            var newIncomingCallArrivedStream = _dialerModel.CallsItemsStream
                .Select(allCalls => allCalls
                    .Where(call => call.IsRinging)
                    .ToImmutableArray())
                .Scan(new FocusOnIncomingState(new Dictionary<string, bool>(), new List<string>()),
                    (state, calls) =>
                    {
                        foreach (var call in calls)
                        {
                            if (state.Notified.TryGetValue(call.Id, out var value))
                            {
                                if (!value)
                                {
                                    state.Notified[call.Id] = true;
                                }
                            }
                            else
                            {
                                state.Notified.Add(call.Id, false);
                            }
                        }

                        // Ids that are no longer ringing are first collected in Buff and removed
                        // afterwards, because the dictionary cannot be changed while its Keys are
                        // being enumerated.
                        state.Buff.Clear();

                        foreach (var callId in state.Notified.Keys)
                        {
                            if (calls.None(call => call.IsRinging && call.Id == callId))
                            {
                                state.Buff.Add(callId);
                            }
                        }

                        foreach (var s in state.Buff)
                        {
                            state.Notified.Remove(s);
                        }

                        return state;
                    })
                .Select(state => state.Notified.Any(x => !x.Value));

            // SwitchMap disposes the previous inner stream whenever the setting changes. Turning
            // the setting off therefore stops window raising at once, and turning it on subscribes
            // to the ringing-call state again.
            _settingsService.Get(SettingsRegistry.FocusOnIncomingCall)
                .SwitchMap(focusOnIncoming =>
                {
                    if (!focusOnIncoming)
                    {
                        return RxExtensions.False;
                    }

                    return newIncomingCallArrivedStream
                        .Do(notify =>
                        {
                            if (notify)
                            {
                                _log.Debug("Bring to front - focus on incoming");
                                AppWindowManager.BringToFrontActive();
                            }
                        });
                })
                .Subscribe()
                .DisposeWith(subscriptions);
        }
    }
}
