/*
 * The main window's shell view model. It tracks navigation state, which means whether back is
 * enabled and which navigation item is selected. It builds a header for the active profile out of
 * nested Rx streams: active profile, then connected session, then user info and system parameters.
 * It sends app-activation and broadcast-provisioning events to the dialer and exposes commands,
 * flags and counters for binding. Call-manager shutdown is subscribed on the Single scheduler and
 * observed on Main. The activation subscriptions go into a CompositeDisposable passed in by the
 * caller and last until it is disposed.
 */
using System;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Controls;
using _talraNo.Data.Shell.BLF;
using _talraNo.Data.Shell.UI;
using _talraNo.Telephony;
using DynamicData.Binding;
using _talraNo.Data.CallHistory;
using _talraNo.Data.Chats;
using _talraNo.Data.Dialer;
using _talraNo.Data.Network;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Profiles.Broadcast;
using _talraNo.Data.Queues;
using _talraNo.Data.Recordings;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Voicemail;
using _talraNo.Data.License;
using _talraNo.Themes;
using H.NotifyIcon;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using WinUIEx;
using _talraNo.Activation;
using _talraNo.Data.Settings;
using System.Linq;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using _talraNo.Attributes;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Contacts;
using System.Reflection;
using MyPhone.Notifications;

namespace _talraNo.Data.Shell
{
    public class ShellVM : ReactiveObject, IActivatableViewModel
    {
        private readonly IDialerModel _dialerModel;

        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ICallManager _callManager;
        private readonly IMyPhoneManager _myPhoneManager;
        private readonly IAppActivatedEventService _appActivatedEventService;
        private readonly IBroadcastProvisioning _broadcastProvisioning;
        private readonly INavigationService _navigationService;
        private readonly IProfileRegistry _profileRegistry;

        public readonly IProfileRegistry ProfileRegistry;
        public readonly INavigationViewService NavigationViewService;
        public readonly INavigationService NavigationService;
        public readonly INotificationManager NotificationManager;
        public readonly ISchedulerProvider SchedulerProvider;
        public readonly IAppWindowManager AppWindowManager;
        public readonly IWindowFamilyManager WindowFamilyManager;
        public readonly IThemeSelector ThemeSelector;
        public readonly string ChatListPage;
        public readonly string VoiceMailsPage;
        public readonly string CallHistoryPage;
        public readonly string DialerPage;
        public readonly string ContactsPage;
        public readonly string TeamPage;
        public readonly string SettingsPage;
        public readonly string ManagerPanel;
        private readonly ObservableCollectionExtended<BindingCallItem> _incomingCallListViewTarget;
        public ReadOnlyObservableCollection<BindingCallItem> IncomingCallListViewItems;
        public ViewModelActivator Activator { get; }
        public IObservable<NavigateDestination> NavigateDestinationStream { get; }
        private readonly ILogger _log;

        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            // The attribute is read from the runtime type of the page that was navigated to. When
            // the attribute is present, its GoBack value decides the back button even if the
            // navigation history could go back. Without the attribute, the history's CanGoBack is
            // used.
            var attribute = e.Content.GetType().GetCustomAttribute(typeof(NavigateAttribute)) as NavigateAttribute;
            if (attribute != null)
            {
                IsBackEnabled = attribute.GoBack;
            }
            else
            {
                IsBackEnabled = NavigationService.CanGoBack;
            }

            // Selected changes only when the navigation view finds an item for the page type;
            // otherwise the previous selection stays highlighted.
            if (NavigationViewService.GetSelectedItem(
                    e.SourcePageType) is NavigationViewItem selectedItem)
            {
                Selected = selectedItem;
            }
        }

        /// <summary>
        /// SubscribeOn moves the subscription, which wraps the Shutdown call, onto the Single
        /// scheduler, and the Unit result comes back on Main. The caller must subscribe to the
        /// returned observable for the shutdown to be requested.
        /// </summary>
        public IObservable<Unit> ShutdownCallManager()
        {
            return RxExtensions.SingleFromAction(() =>
                    {
                        _callManager.Shutdown();
                        return Unit.Default;
                    })
                .SubscribeOn(_schedulerProvider.Single)
                .ObserveOn(_schedulerProvider.Main);
        }

        public BlfsVm BlfsVm { get; }

        /// <summary>
        /// Returns a header stream with three outcomes. With no active profile it emits null. With
        /// a profile but no connected session it emits a header from the stored profile with empty
        /// initials and the first domain, or empty when there are none. With a session it emits a
        /// header built from the server's user info. SwitchMap drops the inner subscriptions
        /// whenever the profile or session changes, so a header from an old profile is never
        /// emitted.
        /// </summary>
        IObservable<MyProfileHeader?> CreateMyProfileHeaderStream()
        {
            return ProfileRegistry.GetActiveProfileStream()
                .SwitchMap(profile =>
                {
                    if (profile is null)
                    {
                        return Observable.Return<MyProfileHeader?>(null);
                    }

                    return _myPhoneManager.ConnectedSessionOrNullStream(profile.GUID)
                        .SwitchMap(session =>
                        {
                            if (session is null)
                            {
                                return Observable.Return<MyProfileHeader?>(new MyProfileHeader(profile.Name,
                                    string.Empty,
                                    profile.Number,
                                    profile.Domains.FirstOrDefault() ?? string.Empty));
                            }

                            // DistinctUntilChanged keeps a repeated system-parameters update with
                            // the same name order from rebuilding the header.
                            var isFamilyNameFirstStream = session.State.SystemParametersStream
                                .Select(it => it.IsLastFirst)
                                .DistinctUntilChanged();

                            return session.State.MyInfoStream
                                .Select(myInfo =>
                                {
                                    // A null info becomes the default tuple, with every element
                                    // null, which the CombineLatest step below turns into the
                                    // profile-based fallback header.
                                    if (myInfo is null)
                                    {
                                        return default;
                                    }

                                    return (myInfo.Number, myInfo.FirstName, myInfo.LastName, session.ServerUri.Host);
                                })
                                .DistinctUntilChanged()
                                .CombineLatest(isFamilyNameFirstStream, (data, isFamilyNameFirst) =>
                                {
                                    if (data is {
                                            Item1: null, Item2: null, Item3: null, Item4: null
                                        })
                                    {
                                        return new MyProfileHeader(
                                            profile.Name,
                                            string.Empty,
                                            profile.Number,
                                            profile.Domains.FirstOrDefault() ?? string.Empty
                                        );
                                    }
                                    var (number, firstName, lastName, host) = data;

                                    // The same name-order flag drives both the display name and
                                    // the initials, so they always agree on which name comes
                                    // first.
                                    return new MyProfileHeader(
                                        Name.FormatName(isFamilyNameFirst, firstName, lastName),
                                        Name.FormatInitials(isFamilyNameFirst, firstName, lastName),
                                        number,
                                        host
                                    );
                                });
                        });
                });
        }

        /// <summary>
        /// Calls at most once, on the first true from CanMakeCallsStream. If readiness comes at 3
        /// s, the call is placed then. If it never comes, Timeout errors after 10 s on the Main
        /// scheduler and OnErrorComplete turns that into a silent completion, so no call is made
        /// and nothing is thrown. The subscription is not kept, so a pending wait cannot be
        /// cancelled.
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

        private void HandleAppActivation(CompositeDisposable subscriptions)
        {
            // WithLatestFrom pairs each protocol event with the current active profile. Events
            // that arrive before the profile stream has emitted once are dropped.
            _appActivatedEventService.LastProtocolEventStream
                .WithLatestFrom(_profileRegistry.GetActiveProfileStream(), (protocolEvent, profile) =>
                {
                    if (protocolEvent is IAppActivationEvent.ProvisioningUrl)
                    {
                        _navigationService.NavigateToDialer();
                    }
                    else if (protocolEvent is IAppActivationEvent.File)
                    {
                        _navigationService.NavigateToDialer();
                    }
                    else if (protocolEvent is IAppActivationEvent.PhoneNumber activationEvent)
                    {
                        // A phone-number activation opens the dialer with the number only when a
                        // profile is active; without one the event only brings the window forward.
                        if (profile != null)
                            _navigationService.NavigateToDialer(activationEvent.Number, null, false, true);
                    }

                    // Runs for every paired event, including types not matched above.
                    AppWindowManager.BringToFrontActive();

                    return Unit.Default;
                })
                .Subscribe()
                .DisposeWith(subscriptions);

            // Navigation for a received provisioning URL is done on the Main scheduler.
            _broadcastProvisioning.UrlReceivedStream
                .ObserveOn(_schedulerProvider.Main)
                .Subscribe(_ => { _navigationService.NavigateToDialer(); })
                .DisposeWith(subscriptions);
        }

        /// <summary>
        /// Set from OnNavigated on every navigation; [Reactive] raises change notifications for
        /// binding.
        /// </summary>
        [Reactive]
        public bool IsBackEnabled { get; set; } = false;

        [Reactive] public object? Selected { get; set; }

        /// <summary>
        /// ObservableAsProperty makes this a read-only property whose value is pushed in from an
        /// observable.
        /// </summary>
        [ObservableAsProperty]
        public MyProfileHeader? ProfileHeader { get; }

        [ObservableAsProperty]
        public UserPictureState? UserPicture { get; }

        [ObservableAsProperty]
        public bool IsChatAllowed { get; }

        /// <summary>
        /// Like the other observable-backed flags, it is read-only for binding despite the init
        /// accessor.
        /// </summary>
        [ObservableAsProperty]
        public bool IsMyPhoneConnected { get; init; }

        [ObservableAsProperty]
        public bool IsRingerMuted { get; init; }

        [ObservableAsProperty]
        public int MissedCallsCounter { get; }

        [ObservableAsProperty]
        public int UnheardVoicemailsCounter { get; }

        [ObservableAsProperty]
        public int UnreadChatsCounter { get; }

        public ICommand AnswerCall { get; private set; }

        public ICommand DropCall { get; private set; }

        public ICommand DivertCall { get; }

        [ObservableAsProperty]
        public bool ShowRecordingsLink { get; }

        /// <summary>
        /// Imports taken by the DragAndDrop
        /// </summary>
        public ICommand AddProvisioningFile { get; }

        [ObservableAsProperty]
        public bool ShowConfirmationDialogOnExit { get; }

        public ICommand ToggleQueueStatus { get; }

        [ObservableAsProperty]
        public QueueLoginStatus? QueueStatus { get; }

        /// <summary>
        /// Command invoked by the UI whenever a new forwarding profile is selected
        /// in the flyout for the forwarding BLF button
        /// </summary>
        public ICommand SelectFwProfileCommand { get; }

        public ICommand ToggleRingerMuteCommand { get; }

        [ObservableAsProperty]
        public ReadOnlyList<FwProfile>? FwProfiles { get; }

        public ICommand OpenFwProfilesSettings { get; }

        public ICommand NavigateToProfiles { get; }

        public ICommand AcceptLicense { get; }

        public ICommand DeclineLicense { get; }

        [ObservableAsProperty]
        public bool ShowLicenseOverlay { get; }

        [ObservableAsProperty]
        public string LicenseText { get; }

        /// <summary>
        /// Exposed as a typed ReactiveCommand rather than ICommand, so callers can observe its
        /// execution and results.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ExitApp { get; }

        public ICommand ShowWindow { get; }

        public ICommand HideWindow { get; }

        public ICommand OpenWindow { get; }
    }
}
