/*
 * Builds the application's dependency-injection setup by adding view models, data sources, startup
 * actions, Windows platform services, XAPI clients and core services to one
 * Microsoft.Extensions.DependencyInjection IServiceCollection. Each static method only adds
 * registrations and resolves nothing itself; instances are created later, when the built provider
 * is asked for a type. Several registrations are factory delegates that look up another registered
 * service, so they depend on registrations made by the other methods in this class. For example,
 * the IStartupActions entries for TAPI and ringtones need RegisterWindows and RegisterSingletons
 * to have run on the same collection. Because the factories run at resolution time, the order in
 * which these methods are called does not affect them. Singleton entries give one shared instance
 * per root provider, and transient entries give a new instance on every resolution.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using _BRIVOLIA.Client.Platform;
using _BRIVOLIA.Client.Util.Sanitizing;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Activation;
using _talraNo.Controls;
using _talraNo.Controls.ExtensionSelectors;
using _talraNo.Data.BossSecretary;
using _talraNo.Data.CallForwarding;
using _talraNo.Data.CallForwarding.UI;
using _talraNo.Data.CallHistory;
using _talraNo.Data.CallHistory.UI;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Chats.Files;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Chats.UI;
using _talraNo.Data.Conferences;
using _talraNo.Data.Conferences.Calendar;
using _talraNo.Data.Conferences.Factories;
using _talraNo.Data.Conferences.UI;
using _talraNo.Data.Contacts;
using _talraNo.Data.Contacts.UI;
using _talraNo.Data.Credits;
using _talraNo.Data.Dialer;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Extensions;
using _talraNo.Data.Extensions.Repositories;
using _talraNo.Data.Extensions.Repositories;
using _talraNo.Data.Extensions.UI;
using _talraNo.Data.FileManager;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Greeting;
using _talraNo.Data.Greeting.UI;
using _talraNo.Data.License;
using _talraNo.Data.Monitoring;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.OverrideOfficeHours;
using _talraNo.Data.OverrideOfficeHours.UI;
using _talraNo.Data.Panel;
using _talraNo.Data.Panel.UI;
using _talraNo.Data.Panel.UI.TeamHierarchy;
using _talraNo.Data.Profiles;
using _talraNo.Data.Profiles.Broadcast;
using _talraNo.Data.Profiles.UI;
using _talraNo.Data.Queues;
using _talraNo.Data.Recordings;
using _talraNo.Data.Recordings.UI;
using _talraNo.Data.Settings;
using _talraNo.Data.Settings.UI;
using _talraNo.Data.Shared;
using _talraNo.Data.SharedParkings;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.BLF;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Shell.UI;
using _talraNo.Data.Statuses;
using _talraNo.Data.Statuses.UI;
using _talraNo.Data.Toast;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Reactive;
using _talraNo.Data.Voicemail;
using _talraNo.Data.Voicemail.UI;
using _talraNo.Data.Xapi;
using _talraNo.Headsets;
using _talraNo.Headsets.Fenlario;
using _talraNo.Headsets.Poly;
using _talraNo.Headsets.Yealink;
using _talraNo.Integrations.ExternalApp;
using _talraNo.Platform;
using _talraNo.Platform.Windows;
using _talraNo.Platform.Windows.Secure;
using _talraNo.Platform.Windows.TaskBar;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Phones;
using _talraNo.Telephony.Ringtone;
using _talraNo.Themes;
using _talraNo.UI;
using _talraNo.Util.DebugTools.UI;
using Microsoft.Extensions.DependencyInjection;
using System.Reactive.Linq;
using Microsoft.UI.Xaml;
using Serilog;
using WinUIEx;

namespace _talraNo;

public partial class App : Application
{
    /// <summary>
    /// Registers page, dialog and control view models by concrete type, so consumers ask for the
    /// class itself and not an interface. Most are transient, so every page or dialog that resolves
    /// one gets fresh state. MainWindowVm, IGlobalDialogsVm and RecordingsSelectorVm are the only
    /// singletons here, so their state is shared by every consumer and lasts as long as the
    /// provider.
    /// </summary>
    internal static void RegisterViewModels(IServiceCollection builder)
    {
        // The chain works because each AddSingleton/AddTransient extension returns the same
        // IServiceCollection. QrCodeDialogVm is the one entry here built through a factory
        // delegate instead of plain constructor injection.
        builder
            .AddSingleton<MainWindowVm>()
            .AddTransient<TeamPageVm>()
            .AddTransient<ShellVM>()
            .AddSingleton<IGlobalDialogsVm, GlobalDialogsVm>()
            .AddTransient<DialerPageVm>()
            .AddTransient<ContactsPageVm>()
            .AddTransient<BlockNumberVm>()
            .AddTransient<AddContactPageVm>()
            .AddTransient<ContactPageVm>()
            .AddTransient<ProfilesListVm>()
            .AddTransient<CallHistoryPageVm>()
            .AddTransient<CallHistoryFilterSelectorVm>()
            .AddTransient<VoicemailsVM>()
            .AddTransient<NumberSelectorVm>()
            .AddTransient<BlfsVm>()
            .AddTransient<LoginPageVm>()
            .AddTransient<AboutDialogVm>()
            // ReactiveQrCodeDialog resolves its view model: the QR code of the active profile.
            .AddTransient(sp => ActivatorUtilities.CreateInstance<QrCodeDialogVm>(sp,
                sp.GetRequiredService<IProfileRegistry>().GetActiveProfileGuidStream().Take(1).Wait() ?? string.Empty))
            .AddTransient<CreditsPageVm>()
            .AddTransient<SettingsMenuVm>()
            .AddTransient<GreetingVm>()
            .AddTransient<GreetingSelectorVmFactory>()
            .AddTransient<PromptWizardVm>()
            .AddTransient<GeneralOptionsSettingsVm>()
            .AddTransient<AudioOptionsSettingsVm>()
            .AddTransient<IntegrationsSettingsVm>()
            .AddTransient<HotkeysSettingsVm>()
            .AddTransient<BehaviorOptionsSettingsVm>()
            .AddTransient<TroubleshootingSettingsVm>()
            .AddTransient<MicrophoneSelectorVm>()
            .AddTransient<UserProfileSettingsVm>()
            .AddTransient<SpeakerSelectorVm>()
            .AddTransient<RingerSelectorVm>()
            .AddTransient<HeadsetSelectorVm>()
            .AddTransient<PanelFramePageVm>()
            .AddTransient<PanelSettingsVm>()
            .AddTransient<SpecificQueueParticipantsPageVm>()
            .AddTransient<AllParticipantsPageVM>()
            .AddTransient<ActiveCallsVM>()
            .AddTransient<ActiveCallActionsVm>()
            .AddTransient<TeamHierarchyVm>()
            .AddTransient<TeamContextMenuVm>()
            .AddTransient<DurationVm>()
            .AddTransient<DebugPageVm>()
            .AddTransient<ChatListPageVm>()
            .AddTransient<NumberValidationDialogVm>()
            .AddTransient<ContactAddErrorDialogVm>()
            .AddTransient<SharedChatVm>()
            .AddTransient<ChatParticipantsPageVm>()
            .AddTransient<SelectedChatVm>()
            .AddTransient<NameChatPageVm>()
            .AddTransient<ChatCreatePageVm>()
            .AddTransient<ChatFlyoutMenuVm>()
            .AddTransient<ParticipantsWizardVm>()
            .AddTransient<ChatCommunicationItemPageVm>()
            .AddTransient<ChatTransferPageVm>()
            .AddTransient<ChatProviderPageVm>()
            .AddTransient<ChatMessagesPageVm>()
            .AddTransient<ChatMessagesFrowardPageVm>()
            .AddTransient<ChatSelectParticipantVm>()
            .AddTransient<ErrorDialogVm>()
            .AddTransient<RecordingsPageVm>()
            .AddSingleton<RecordingsSelectorVm>()
            .AddTransient<ConfListVm>()
            .AddTransient<ConferenceMenuVm>()
            .AddTransient<ConferenceVm>()
            .AddTransient<SharedConferenceVm>()
            .AddTransient<ScheduleConfVm>()
            .AddTransient<SharedScheduleConfVm>()
            .AddTransient<AddConfParticipantsVm>()
            .AddTransient<CallForwardingSettingsVm>()
            .AddTransient<CallForwardingActiveStatusSettingsVm>()
            .AddTransient<CallForwardingInactiveStatusSettingsVm>()
            .AddTransient<CallForwardingDestinationSettingsVm>()
            .AddTransient<CallForwardingIntervalSettingsVm>()
            .AddTransient<SystemExtensionSelectorVm>()
            .AddTransient<CallForwardingPageAccessSharedVm>()
            .AddTransient<RegularExtensionSelectorVm>()
            .AddTransient<TemporaryStatusSettingsVm>()
            .AddTransient<SelectQualityMonitoringDurationVm>()
            .AddTransient<CallQualityReportVm>()
            .AddTransient<ExtensionControlVm>()
            .AddTransient<ExtensionActionsVm>()
            .AddTransient<SelectFwProfileDialogVm>()
            .AddTransient<CombinedEditCallFwPageVm>()
            .AddTransient<PhoneControlVm>()
            .AddTransient<UserPictureVm>()
            .AddTransient<EditUserPictureVm>()
            .AddTransient<ImageCropperDialogVm>()
            .AddTransient<OverrideOfficeHoursSettingsVm>();
    }

    /// <summary>
    /// Registers list and item sources used by the view models. VoicemailListSource,
    /// ExtensionsItemSource and GroupFilterItemSource are singletons, so every view model that
    /// injects them sees the same items and subscriptions. ContactListSource,
    /// ContactListItemFactory and ChatListItemsSource are transient, so each consumer gets its own
    /// instance.
    /// </summary>
    internal static void RegisterDataSources(IServiceCollection builder)
    {
        // Each source is registered by its concrete type only. Asking for an interface it
        // implements will not find it unless that interface is registered elsewhere.
        builder
            .AddSingleton<VoicemailListSource>()
            .AddTransient<ContactListSource>()
            .AddTransient<ContactListItemFactory>()
            .AddSingleton<ExtensionsItemSource>()
            .AddSingleton<GroupFilterItemSource>()
            .AddTransient<ChatListItemsSource>();
    }

    /// <summary>
    /// Registers every startup action under the single service type IStartupActions. Resolving
    /// IEnumerable&lt;IStartupActions&gt; returns all nine in the order written here, from
    /// InitFonts through LaunchArgumentsHandler. A plain GetService&lt;IStartupActions&gt; returns
    /// only the last registration, LaunchArgumentsHandler. Lifetimes are mixed: the first four are
    /// transient and the rest are singletons.
    /// </summary>
    internal static void RegisterActivation(IServiceCollection builder)
    {
        // The TAPI and ringtone entries are factories that return the existing ITapiManager and
        // IRingtoneManager singletons, so the startup action and the service are one and the same
        // object. If either service type were not registered, GetService would return null and the
        // enumeration would hold a null element.
        builder
            .AddTransient<IStartupActions, InitFonts>()
            .AddTransient<IStartupActions, ActivateAutoStart>()
            .AddTransient<IStartupActions, ActivateServices>()
            .AddTransient<IStartupActions, ExternalApplicationRunnerImpl>()
            .AddSingleton<IStartupActions, HotKeyManagerImpl>()
            .AddSingleton<IStartupActions, ProfileChangeHandler>()
            .AddSingleton<IStartupActions>(provider => provider.GetService<ITapiManager>())
            .AddSingleton<IStartupActions>(provider => provider.GetService<IRingtoneManager>())
            .AddSingleton<IStartupActions, LaunchArgumentsHandler>();
    }

    /// <summary>
    /// Registers Windows-side managers for files, file-system monitoring, TAPI and notifications,
    /// all as singletons keyed by interface. TapiManagerImpl registered here is the same instance
    /// that RegisterActivation exposes as a startup action through its ITapiManager factory.
    /// </summary>
    internal static void RegisterWindows(IServiceCollection builder)
    {
        // INotificationRegistrationManager, ICallToastNotificationService and INotificationManager
        // each get their own singleton. A class that depends on more than one of them receives
        // three separate shared objects.
        builder
            .AddSingleton<IFileManager, FileManagerImpl>()
            .AddSingleton<IMonitorFileSystemManager, MonitorFileSystemManagerImpl>()
            .AddSingleton<ITapiManager, TapiManagerImpl>()
            .AddSingleton<INotificationRegistrationManager, NotificationRegistrationManagerImpl>()
            .AddSingleton<ICallToastNotificationService, CallToastNotificationService>()
            .AddSingleton<INotificationManager, NotificationManagerImpl>();
    }

    /// <summary>
    /// Registers the three XAPI service clients as singletons keyed by interface. Every consumer
    /// therefore shares one BaseXapiServiceImpl, one MyUserApiServiceImpl and one
    /// CustomPromptsApiServiceImpl for the life of the provider.
    /// </summary>
    internal static void RegisterXapi(IServiceCollection builder)
    {
        // Each service is added by interface only, so the Impl classes cannot be resolved directly
        // by their concrete type.
        builder
            .AddSingleton<IBaseXapiService, BaseXapiServiceImpl>()
            .AddSingleton<IMyUserApiService, MyUserApiServiceImpl>()
            .AddSingleton<ICustomPromptsApiService, CustomPromptsApiServiceImpl>();
    }
    /// <summary>
    /// Registers the bulk of the application's services: platform wrappers, storage and settings,
    /// HTTP and authentication, telephony core, calls, conferences, chats, headsets, profiles,
    /// navigation and notifications. Despite the method name, IPromptDialogFactory is registered as
    /// transient; it is the one AddTransient call in this method. Concrete-only entries such as
    /// JwtAuthenticator, CallsStorage, PolyManager and ChatItemFactory can be injected only by
    /// their class type.
    /// </summary>
    internal static void RegisterSingletons(IServiceCollection builder)
    {
        // Two singleton entries forward to other registrations instead of creating a new object.
        // ISharedViewModelContext takes the ISharedVmStorage singleton and casts it to
        // SharedVmStorage, so both interfaces resolve to one instance. That cast throws
        // InvalidCastException if ISharedVmStorage is ever mapped to a different class. Likewise,
        // IRingtoneManager here backs the ringtone startup action in RegisterActivation. Its
        // registration also carries IProfileRegistry, which the QrCodeDialogVm factory in
        // RegisterViewModels reads when building its view model. SettingsDataService is written
        // with its full namespace and is registered by that concrete type.
        builder
            .AddSingleton<IPanelDialogTracker, PanelDialogTracker>()
            .AddSingleton<IDialogManager, DialogManager>()
            .AddSingleton<IThemeSelector, ThemeSelector>()
            .AddSingleton<IWindowsSdkCapability, WindowsSdkCapability>()
            .AddSingleton<ISecureStorage, SecureStorageImpl>()
            .AddSingleton<IProtector, ProtectorImpl>()
            .AddSingleton<ISettingsStorageProvider, WindowsSettingsStorageProvider>()
            .AddSingleton<WindowsAudioDeviceWatcher>()
            .AddSingleton<IMediaControl, WindowsMediaControl>()
            .AddSingleton<IImageResizer, WindowsImageResizer>()
            .AddSingleton<IHidDevicesService, WindowsHidDevicesServiceImpl>()
            .AddSingleton<IExplorerService, WindowsExplorerService>()
            .AddSingleton<ISpecialFolderService, WindowsSpecialFolderService>()
            .AddSingleton<IPlatformPathProvider, WindowsPlatformPathProvider>()
            .AddSingleton<IGlobalHotKeyRegistration, WindowsGlobalHotKeyRegistrationImpl>()
            .AddSingleton<IAppLauncher, WinAppLauncher>()
            .AddSingleton<IAppWindowManager, WindowsAppWindowManagerImpl>()
            .AddSingleton<IClipboard, WinClipboardImpl>()
            .AddSingleton<IAppActivatedEventService, WindowsActivatedEventServiceImpl>()
            .AddSingleton<ILocalizationService, WindowsLocalizationServiceImpl>()
            .AddSingleton<ITaskBarIcon, WindowsTaskbarListServiceImpl>()
            .AddSingleton<IPlatformAudioDeviceService, WindowsAudioDeviceService>()
            .AddSingleton<IAudioCapturer, WindowsAudioCapturerImpl>()
            .AddSingleton<IMicrophoneService, WinMicrophoneServiceImpl>()
            .AddSingleton<IAudioDeviceSource, WindowsIAudioDeviceSourceImpl>()
            .AddSingleton<ILanguageSelector, WindowsLanguageSelectorImpl>()
            .AddSingleton<IAutoStartupService, WindowsAutoStartupServiceImpl>()
            .AddSingleton<IExernalAppInputSanitizer, ExernalAppInputSanitizer>()
            .AddSingleton<ITimerProvider, TimerProvider>()
            .AddSingleton<ISharedVmStorage, SharedVmStorage>()
            .AddSingleton<ISharedViewModelContext>(provider => (SharedVmStorage)provider.GetService<ISharedVmStorage>())
            .AddSingleton<IConstantProvider, ConstantProviderImpl>()
            .AddSingleton<IWebclientLinkRunner, WebclientLinkRunnerImpl>()
            .AddSingleton<IAsserts, AssertsImpl>()
            .AddSingleton<ILoggerFactory, LoggerFactoryImpl>()
            .AddSingleton<ISchedulerProvider, SchedulerProviderImpl>()
            .AddSingleton<IPathProvider, PathProviderImpl>()
            .AddSingleton<IDownloadManager, DownloadManagerImpl>()
            .AddSingleton<IHttpClient, HttpClientCore>()
            .AddSingleton<ITokenService, TokenService>()
            .AddSingleton<JwtAuthenticator>()
            .AddSingleton<LegacyAuthenticator>()
            .AddSingleton<IMyPhoneManager, MyPhoneManagerImpl>()
            .AddSingleton<IMyPhoneHttpClient, MyPhoneHttpClient>()
            .AddSingleton<ICallMonitoringRepository, CallMonitoringRepository>()
            .AddSingleton<ICallMonitoringService, CallMonitoringService>()
            .AddSingleton<IQueueSettingsService, QueueSettingsService>()
            .AddSingleton<IQueuesService, QueuesServiceImpl>()
            .AddSingleton<IPhoneDeviceSelector, PhoneDeviceSelectorImpl>()
            .AddSingleton<IRemoteCallsSource, RemoteCallsSourceImpl>()
            .AddSingleton<VceLogSink>()
            .AddSingleton<CallsFactory>()
            .AddSingleton<CallsStorage>()
            .AddSingleton<ICallInfoService, CallInfoServiceImpl>()
            .AddSingleton<ICallInfoRefresher, CallInfoRefresherImpl>()
            .AddSingleton<IPhoneControlService, PhoneControlServiceImpl>()
            .AddSingleton<ILocalConnectionService, LocalConnectionServiceImpl>()
            .AddSingleton<IRingtoneManager, RingtoneManagerImpl>()
            .AddSingleton<IRingtonePlayer, RingtonePlayerImpl>()
            .AddSingleton<IVceEngine, VceEngineImpl>()
            .AddSingleton<ICore, CoreImpl>()
            .AddSingleton<ICallManager, CallManagerImpl>()
            .AddSingleton<IUserPictureService, UserPictureService>()
            .AddSingleton<ProfileSettingsCleaner>()
            .AddSingleton<IQrCodeService, QrCodeServiceImpl>()
            .AddSingleton<_talraNo.Data.SessionDataServices.SettingsDataService>()
            .AddSingleton<IProfileSettingsService, ProfileSettingsService>()
            .AddSingleton<ISecureSettingsService, SecureSettingsService>()
            .AddSingleton<ISettingsService, SettingsService>()
            .AddSingleton<IFwProfileParser, FwProfileParserImpl>()
            .AddSingleton<IFwProfilesService, FwProfileServiceImpl>()
            .AddSingleton<ISelectedParticipantItemFactory, SelectedParticipantItemFactory>()
            .AddSingleton<IConfParticipantItemFactory, ConfParticipantItemFactory>()
            .AddSingleton<IICalendarService, ICalendarServiceImpl>()
            .AddSingleton<IActiveConferenceService, ActiveConferenceServiceImpl>()
            .AddSingleton<IConferenceService, ConferenceServiceImpl>()
            .AddSingleton<IRecordingFileManager, RecordingFileManagerImpl>()
            .AddSingleton<IRecordingService, RecordingServiceImpl>()
            .AddSingleton<ICallHistoryMissedCallManager, CallHistoryMissedCallManager>()
            .AddSingleton<ICallHistoryService, CallHistoryServiceImpl>()
            .AddSingleton<ExtensionsActiveCallsHandler>()
            .AddSingleton<ISystemExtensionRepository, SystemExtensionRepository>()
            .AddSingleton<IExtensionsService, ExtensionsServiceImpl>()
            .AddSingleton<IOverrideOfficeHoursService, OverrideOfficeHoursServiceImpl>()
            .AddTransient<IPromptDialogFactory, PromptDialogFactory>()
            .AddSingleton<IGreetingService, GreetingServiceImpl>()
            .AddSingleton<IGreetingUploadService, GreetingUploadServiceImpl>()
            .AddSingleton<ICallItemFactory, CallItemFactory>()
            .AddSingleton<INumberSanitizer, NumberSanitizerImpl>()
            .AddSingleton<IDialerStateService, DialerStateServiceImpl>()
            .AddSingleton<IInCallButtonsModel, IncallButtonsModelImpl>()
            .AddSingleton<IDialerModel, DialerModelImpl>()
            .AddSingleton<ICallSelector, CallSelectorImpl>()
            .AddSingleton<CommunicationMenuFactory>()
            .AddSingleton<INameFormatService, NameFormatServiceImpl>()
            .AddSingleton<IAvatarsRepository, AvatarsRepository>()
            .AddSingleton<IContactResolver, ContactResolverImpl>()
            .AddSingleton<IContactService, ContactServiceImpl>()
            .AddSingleton<IVoicemailRepository, VoicemailRepositoryImpl>()
            .AddSingleton<IVoicemailFileManager, VoicemailFileManagerImpl>()
            .AddSingleton<IVoicemailService, VoicemailServiceImpl>()
            .AddSingleton<TokenUpdater>()
            .AddSingleton<IProfileDescriptionService, ProfileDescriptionServiceImpl>()
            .AddSingleton<IMyPhoneProvisioning, MyphoneProvisioningImpl>()
            .AddSingleton<IBroadcastProvisioning, BroadcastProvisioningImpl>()
            .AddSingleton<IProvisioningEventHandler, ProvisioningEventHandlerImpl>()
            .AddSingleton<IProfileParser, ProfileParserImpl>()
            .AddSingleton<IProfileRegistry, ProfileRegistryImpl>()
            .AddSingleton<INavigationViewService, NavigationViewService>()
            .AddSingleton<INavigationService, NavigationService>()
            .AddSingleton<IWindowFamilyManager, WindowFamilyManager>()
            .AddSingleton<IPageService, PageService>()
            .AddSingleton<QueueAgentService>()
            .AddSingleton<LcResolveService>()
            .AddSingleton<ActiveCallsHandler>()
            .AddSingleton<ISharedParkingService, SharedParkingServiceImpl>()
            .AddSingleton<IBlfSerializer, BlfSerializerImpl>()
            .AddSingleton<IBlfService, BlfServiceImpl>()
            .AddSingleton<PolyFactory>()
            .AddSingleton<IPolyDevicesService, PolyDevicesServiceImpl>()
            .AddSingleton<IPolyHeadsetApi, PolyHeadsetApi>()
            .AddSingleton<PolyManager>()
            .AddSingleton<YealinkManager>()
            .AddSingleton<FenlarioService>()
            .AddSingleton<IDevicesRepo, DevicesRepoImpl>()
            .AddSingleton<IActivationService, ActivationService>()
            .AddSingleton<IBossSecretarySettingsService, BossSecretarySettingsService>()
            .AddSingleton<ITemporaryStatusSettingsUpdateService, TemporaryStatusSettingsUpdateService>()
            .AddSingleton<ITemporaryStatusSettingsService, TemporaryStatusSettingsService>()
            .AddSingleton<ICallForwardingDestinationSettingsUpdateService, CallForwardingDestinationSettingsUpdateService>()
            .AddSingleton<ICallForwardingDestinationSettingsService, CallForwardingDestinationSettingsService>()
            .AddSingleton<ICallForwardingSettingsUpdateService, CallForwardingSettingsUpdateService>()
            .AddSingleton<ICallForwardingSettingsService, CallForwardingSettingsService>()
            .AddSingleton<ILicenseService, LicenseServiceImpl>()
            .AddSingleton<ChatItemFactory>()
            .AddSingleton<ChatMessagesSourceFactory>()
            .AddSingleton<IDraftMessageStorage, DraftMessageStorage>()
            .AddSingleton<IChatMessageTranslatorService, ChatMessageTranslatorServiceImpl>()
            .AddSingleton<ICreateChatService, CreateChatServiceImpl>()
            .AddSingleton<IChatDownloadManager, ChatDownloadManagerImpl>()
            .AddSingleton<IChatServiceWizard, ChatServiceWizardImpl>()
            .AddSingleton<IPartyInfoRepository, PartyInfoRepository>()
            .AddSingleton<IChatServiceActions, ChatServiceActionsImpl>()
            .AddSingleton<IChatService, ChatServiceImpl>()
            .AddSingleton<IChatNotificationsManager, ChatNotificationsManagerImpl>()
            .AddSingleton<IToastNotificationService, ToastNotificationService>()
            .AddSingleton<ColorSchemeProvider>()
            .AddSingleton<IDialogFactory, DialogFactoryImpl>()
            .AddSingleton<IQueueStatisticManager, QueueStatisticManagerImpl>()
            .AddSingleton<IPanelNavigationManager, PanelNavigationManagerImpl>();
    }
}
