/*
 * Builds the application's dependency-injection host and wires process-wide crash logging when the
 * WinUI application object is constructed, then hands activation to the registered activation
 * service on launch. The constructor fills one service collection through the Register* helpers,
 * builds the host, and only then links shared view models to pages, because that step resolves
 * services from the built host. The static GetService, GetReactiveVm and Shutdown members reach
 * that host through Application.Current, so they work only once this constructor has assigned
 * _host.
 */
using System.Reactive;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.UI.Xaml;

using _talraNo.Activation;
using _talraNo.Controls;
using _talraNo.Data;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Chats.Files;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Chats.UI;
using _talraNo.Data.CallHistory;
using _talraNo.Data.CallHistory.UI;
using _talraNo.Data.Conferences;
using _talraNo.Data.Contacts;
using _talraNo.Data.Contacts.UI;
using _talraNo.Data.Credits;
using _talraNo.Data.Dialer;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.License;
using _talraNo.Data.Network.MyPhone.Authentification;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Panel;
using _talraNo.Data.Panel.UI;
using _talraNo.Data.Profiles;
using _talraNo.Data.Profiles.Broadcast;
using _talraNo.Data.Profiles.UI;
using _talraNo.Data.Queues;
using _talraNo.Data.Recordings;
using _talraNo.Data.Recordings.UI;
using _talraNo.Data.Settings;
using _talraNo.Data.Settings.UI;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.BLF;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.SharedParkings;
using _talraNo.Data.Toast;
using _talraNo.Data.Util;
using _talraNo.Data.Voicemail;
using _talraNo.Data.Voicemail.UI;
using _talraNo.Headsets;
using _talraNo.Headsets.Fenlario;
using _talraNo.Headsets.Yealink;
using _talraNo.Integrations.ExternalApp;
using _talraNo.Platform;
using _talraNo.Platform.Windows;
using _talraNo.Platform.Windows.TaskBar;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Phones;
using _talraNo.Telephony.Ringtone;
using _talraNo.Themes;
using _talraNo.UI;
using _talraNo.Util.DebugTools.UI;

using Microsoft.UI.Xaml.Markup;

using CommunityToolkit.WinUI.UI.Controls;

using WinUIEx;

namespace _talraNo;

// To learn more about WinUI3, see: https://docs.microsoft.com/windows/apps/winui/winui3/.
public partial class App : Application, IXamlMetadataProvider
{
    /// <summary>
    /// Created by a static initializer rather than resolved from the container, so there is one
    /// window per process whether or not the host has been built.
    /// </summary>
    public static WindowEx MainWindow { get; } = new MainWindow();
    /// <summary>
    /// Assigned once in the constructor; every static accessor below reads it through
    /// Application.Current, so it must be set before any of them runs.
    /// </summary>
    readonly IHost _host;

    /// <summary>
    /// App never assigns this, so readers must handle null.
    /// </summary>
    public static UIElement? AppTitlebar { get; set; }
    public App()
    {
        InitializeComponent();

        // The default application builder already carries configuration and logging services; the
        // helpers below add the app's own registrations to the same collection.
        var b = Host.CreateApplicationBuilder();

        // All registration has to happen before Build; the order of these calls does not matter,
        // because factory registrations such as the TAPI forwarding in RegisterActivation run only
        // when a service is first resolved.
        RegisterSingletons(b.Services);
        RegisterViewModels(b.Services);
        RegisterDataSources(b.Services);
        RegisterActivation(b.Services);
        RegisterManagers(b.Services);

        _host = b.Build();

        // Must follow the assignment of _host: it resolves ISharedVmStorage through the static
        // GetService, which reads _host from the current App.
        RegisterSharedViewModels();
        
        // Resolves the app's own logger factory registered in RegisterSingletons; a missing
        // registration stops startup here instead of failing later inside a handler.
        var logFactory = _host.Services.GetService<ILoggerFactory>() ?? throw new Exception("Logs are not initialized");
        var logger = logFactory.Get<App>();
        
        logger.Information("START - OS: {OsVersion}, Runtime version: {DotnetRuntime}", Environment.OSVersion, Environment.Version);
        
        // XAML-level handler: it logs and flushes but leaves Handled untouched, so the exception
        // still follows the framework's default path after logging.
        UnhandledException += (_, e) =>
        {
            logger.Fatal(e.Exception,"UNHANDLED EXCEPTION");
            logFactory.CloseAndFlush();
        };
        
        // Runtime-level handler for exceptions that escape the XAML layer, such as those on non-UI
        // threads.
        AppDomain.CurrentDomain.UnhandledException += (_, args) =>
        {
            // ExceptionObject is typed as object and is not guaranteed to be an Exception, so the
            // else branch logs it as a structured value instead.
            if (args.ExceptionObject is Exception e)
            {
                logger.Fatal(e, "UNHANDLED DOMAIN EXCEPTION - IsTerminating={IsTerminating}", args.IsTerminating);
            }
            else
            {
                logger.Fatal("UNHANDLED DOMAIN EXCEPTION - IsTerminating:{IsTerminating}, exception object: {@ExceptionObject}", args.IsTerminating, args.ExceptionObject);
            }

            logFactory.CloseAndFlush();
        };

        // Receives errors that ReactiveUI pipelines raise with no handler of their own.
        ReactiveUI.RxApp.DefaultExceptionHandler = Observer.Create<Exception>(
            e =>
            {
                logger.Fatal(e, "UNHANDLED RX ERROR");
                logFactory.CloseAndFlush();
                // Rethrowing after logging and flushing turns an unhandled reactive error into a
                // real exception instead of letting the pipeline swallow it.
                throw new Exception("Unhandled rx error", e);
            });

        // Exceptions from faulted tasks that nobody awaited land here when the task is finalized.
        TaskScheduler.UnobservedTaskException += (_, e) =>
        {
            logger.Verbose(e.Exception, "UNOBSERVED RX ERROR");
            // Marking the exception observed keeps it from escalating, so these faults are only
            // logged at verbose level and the app keeps running.
            e.SetObserved();
        };
    }

    /// <summary>
    /// Each chain associates one view model type with the pages that follow it in ISharedVmStorage.
    /// All three view model types are registered as transient, so a new instance per request comes
    /// from the container, and any sharing between the listed pages goes through this storage.
    /// </summary>
    static void RegisterSharedViewModels()
    {
            var vmStorage = GetService<ISharedVmStorage>();
            vmStorage.AssociateVm<SharedChatVm>()
                .With<ChatListPage>()
                .With<ChatMessagesPage>()
                .With<ChatParticipantsPage>()
                .With<ContactPage>()
                .With<ChatSelectParticipantsPage>();
            
            // Covers the same pages as SharedChatVm except ChatListPage.
            vmStorage.AssociateVm<SelectedChatVm>()
                .With<ChatMessagesPage>()
                .With<ChatParticipantsPage>()
                .With<ContactPage>()
                .With<ChatSelectParticipantsPage>();
            
            // Links the participant wizard view model to the create and name steps of chat
            // creation.
            vmStorage.AssociateVm<ParticipantsWizardVm>()
                .With<ChatCreatePage>()
                .With<ChatNamePage>();
    }

    /// <summary>
    /// Being async void, any exception thrown after the await is not returned to a caller and
    /// reaches the UnhandledException handler registered in the constructor.
    /// </summary>
    protected override async void OnLaunched(LaunchActivatedEventArgs args)
    {
        // Reads the activation arguments from the current app instance instead of the launch
        // parameter, so the activation service receives the activation kind, not only the plain
        // launch arguments.
        var eventArgs = Microsoft.Windows.AppLifecycle.AppInstance.GetCurrent().GetActivatedEventArgs();
        // IActivationService is registered as a singleton, so in practice this lookup succeeds; if
        // it returned null, launch would simply do nothing.
        var activationService = _host.Services?.GetService<IActivationService>();
        if (activationService != null)
            await activationService.InitializeAsync(eventArgs, _host);
    }

    /// <summary>
    /// Transient view models come back as a new instance on every call, singletons such as
    /// MainWindowVm as the same one; an unregistered type throws InvalidDataException instead of
    /// returning null.
    /// </summary>
    public static T GetReactiveVm<T>() where T : ReactiveUI.ReactiveObject =>
        (Current as App)!._host.Services.GetService<T>() ?? throw new InvalidDataException("Requested unknown ViewModel");

    /// <summary>
    /// Same lookup as GetReactiveVm without the ReactiveObject constraint; callers get either a
    /// registered instance or an exception, never null.
    /// </summary>
    public static T GetService<T>() where T : class =>
        (Current as App)!._host.Services.GetService<T>() ?? throw new InvalidDataException("Requested unknown Service");


    /// <summary>
    /// Disposing the host disposes the singletons the container created and implement IDisposable;
    /// it does not close MainWindow or end the process by itself.
    /// </summary>
    public static void Shutdown()
    {
        (Current as App)!._host.Dispose();
    }

    /// <summary>
    /// Mostly transient, so each page navigation or resolve gets a fresh view model. MainWindowVm,
    /// IGlobalDialogsVm and RecordingsSelectorVm are singletons and keep their state for the host's
    /// lifetime. The in modifier only makes the reference read-only; the Add calls still add to the
    /// collection.
    /// </summary>
    static void RegisterViewModels(in IServiceCollection builder)
    {
        _ = builder
            .AddSingleton<MainWindowVm>()
            .AddTransient<TeamPageVm>()
            .AddTransient<ShellVM>()
            .AddSingleton<IGlobalDialogsVm, GlobalDialogsVm>()

            .AddTransient<DialerPageVm>()
            .AddTransient<ContactsPageVm>()
            .AddTransient<AddContactPageVm>()
            .AddTransient<ContactPageVm>()
            .AddTransient<ProfilesListVm>()
            .AddTransient<CallHistoryPageVm>()
            .AddTransient<VoicemailsVM>()
            .AddTransient<NumberSelectorVm>()
            .AddTransient<BlfsVm>()
            .AddTransient<LoginPageVm>()
            .AddTransient<AboutDialogVm>()
            .AddTransient<CreditsPageVm>()
            .AddTransient<SettingsVm>()
            .AddTransient<PanelFramePageVm>()
            .AddTransient<SpecificQueueParticipantsPageVm>()
            .AddTransient<AllParticipantsPageVM>()
            .AddTransient<ActiveCallsVM>()
            .AddTransient<DurationVm>()
            .AddTransient<DebugPageVm>()

            .AddTransient<ChatListPageVm>()
            .AddTransient<NumberValidationDialogVm>()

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
            .AddSingleton<RecordingsSelectorVm>();
    }

    /// <summary>
    /// Item sources for lists: contact, voicemail and chat sources are rebuilt per request, while
    /// the extensions and group filter sources are shared singletons.
    /// </summary>
    static void RegisterDataSources(in IServiceCollection builder)
    {
        _ = builder
            .AddTransient<ContactListSource>()
            .AddTransient<ContactListItemFactory>()
            .AddTransient<VoicemailListSource>()
            .AddTransient<ChatListItemsSource>()
            .AddSingleton<ExtensionsItemSource>()
            .AddSingleton<GroupFilterItemSource>();
    }

    static void RegisterActivation(in IServiceCollection builder)
    {
        // IStartupActions is registered several times on purpose; resolving
        // IEnumerable<IStartupActions> yields every implementation in registration order, while a
        // single IStartupActions lookup returns the last one. The final entry forwards to the
        // ITapiManager singleton, so the startup list and ITapiManager consumers share one
        // TapiManagerImpl instance. Its GetService result is not checked for null, which holds
        // only because RegisterManagers registers ITapiManager.
        _ = builder.AddTransient<IStartupActions, InitFonts>()
            .AddTransient<IStartupActions, ActivateAutoStart>()
            .AddTransient<IStartupActions, ActivateServices>()
            .AddTransient<IStartupActions, ExternalApplicationRunnerImpl>()
            .AddSingleton<IStartupActions, HotKeyManagerImpl>()
            .AddSingleton<IStartupActions, ProfileChangeHandler>()
            .AddSingleton<IStartupActions>(provider => provider.GetService<ITapiManager>()!);
    }
    
    static void RegisterManagers(in IServiceCollection builder)
    {
        // The notification manager is transient, so each consumer gets its own instance, unlike
        // the shared TAPI manager.
        _ = builder.AddSingleton<ITapiManager, TapiManagerImpl>()
                   .AddTransient<INotificationManager, NotificationManagerImpl>();
    }

    /// <summary>
    /// Runs first in the constructor. Every service here is created at most once, on first request,
    /// and lives until Shutdown disposes the host. The group spans navigation, profiles and
    /// provisioning, settings and secure storage, Windows platform adapters, telephony, chat,
    /// licensing and HTTP, plus the ILoggerFactory and ISharedVmStorage that the constructor
    /// resolves right after Build.
    /// </summary>
    static void RegisterSingletons(in IServiceCollection builder)
    {
        // Interface-to-implementation pairs let consumers depend on the interfaces; entries
        // registered by concrete type, such as CallsStorage or FenlarioService, can only be
        // injected as that concrete class.
        _ = builder.AddSingleton<IPageService, PageService>()
            .AddSingleton<IWindowFamilyManager, WindowFamilyManager>()
            .AddSingleton<INavigationService, NavigationService>()
            .AddSingleton<INavigationViewService, NavigationViewService>()

            .AddSingleton<IProfileRegistry, ProfileRegistryImpl>()
            .AddSingleton<IProfileParser, ProfileParserImpl>()
            .AddSingleton<IProvisioningEventHandler, ProvisioningEventHandlerImpl>()
            .AddSingleton<IBroadcastProvisioning, BroadcastProvisioningImpl>()
            .AddSingleton<IMyphoneProvisioning, MyphoneProvisioningImpl>()

            .AddSingleton<IUserPictureService, UserPictureService>()
            .AddSingleton<ProfileSettingsCleaner>()
            .AddSingleton<IProfileSettingsService, ProfileSettingsServiceImpl>()
            .AddSingleton<ISecureSettingsService, SecureSettingsServiceImpl>()
            .AddSingleton<ISettingsService, SettingsServiceImpl>()
            .AddSingleton<ISecureStorage, SecureStorageImpl>()
            .AddSingleton<IProtector, ProtectorImpl>()

            .AddSingleton<IFwProfileParser, FwProfileParserImpl>()
            .AddSingleton<IFwProfilesService, FwProfileServiceImpl>()
            .AddSingleton<IConferenceService, ConferenceServiceImpl>()

            .AddSingleton<IRecordingFileManager, RecordingFileManagerImpl>()
            .AddSingleton<IRecordingService, RecordingServiceImpl>()
            .AddSingleton<ICallHistoryService, CallHistoryServiceImpl>()
            .AddSingleton<IExtensionsService, ExtensionsServiceImpl>()

            .AddSingleton<IDialerStateService, DialerStateServiceImpl>()
            .AddSingleton<IInCallButtonsModel, IncallButtonsModelImpl>()
            .AddSingleton<IDialerModel, DialerModelImpl>()
            .AddSingleton<INumberSanitizer, NumberSanitizerImpl>()
            .AddSingleton<ICallSelector, CallSelectorImpl>()
            .AddSingleton<IAvatarsRepository, AvatarsRepository>()
            .AddSingleton<INameFormatService, NameFormatServiceImpl>()
            .AddSingleton<IContactResolver, ContactResolverImpl>()
            .AddSingleton<CommunicationMenuFactory>()
            .AddSingleton<IContactService, ContactServiceImpl>()

            .AddSingleton<IVoicemailFileManager, VoicemailFileManagerImpl>()
            .AddSingleton<IVoicemailService, VoicemailServiceImpl>()

            .AddSingleton<ISettingStorage, WindowsSettingStorage>()
            .AddSingleton<IPlatformPathProvider, WindowsPlatformPathProvider>()
            .AddSingleton<IGlobalHotKeyRegistration, WindowsGlobalHotKeyRegistrationImpl>()
            .AddSingleton<ISpecialFolderService, WindowsSpecialFolderService>()
            .AddSingleton<IAppLauncher, WinAppLauncher>()
            .AddSingleton<IExplorerService, WindowsExplorerService>()
            .AddSingleton<IImageResizer, WindowsImageResizer>()

            .AddSingleton<IAppWindowManager, WindowsAppWindowManagerImpl>()
            .AddSingleton<IClipboard, WinClipboardImpl>()
            .AddSingleton<IAppActivatedEventService, WindowsActivatedEventServiceImpl>()
            .AddSingleton<ILocalizationService, WindowsLocalizationServiceImpl>()

            .AddSingleton<IThemeSelector, ThemeSelector>()

            .AddSingleton<IActivationService, ActivationService>()
            .AddSingleton<IDevicesRepo, DevicesRepoImpl>()
            .AddSingleton<FenlarioService>()
            .AddSingleton<YealinkManager>()
            .AddSingleton<ITaskBarIcon, WindowsTaskbarListServiceImpl>()
            .AddSingleton<IMicrophoneService, WinMicrophoneServiceImpl>()
            .AddSingleton<IBlfService, BlfServiceImpl>()
            .AddSingleton<IBlfSerializer, BlfSerializerImpl>()
            .AddSingleton<ISharedParkingService, SharedParkingServiceImpl>()
            .AddSingleton<ActiveCallsHandler>()
            .AddSingleton<LcResolveService>()
            .AddSingleton<QueueAgentService>()
            .AddSingleton<IPanelNavigationManager, PanelNavigationManagerImpl>()
            .AddSingleton<IQueueStatisticManager, QueueStatisticManagerImpl>()

            .AddSingleton<IDialogFactory, DialogFactoryImpl>()

            .AddSingleton<ICallToastNotificationService, CallToastNotificationService>()
            .AddSingleton<IChatNotificationsManager, ChatNotificationsManagerImpl>()

            .AddSingleton<ICallToastNotificationService, CallToastNotificationService>()
            .AddSingleton<IChatService, ChatServiceImpl>()
            .AddSingleton<IChatServiceActions, ChatServiceActionsImpl>()
            .AddSingleton<IChatServiceWizard, ChatServiceWizardImpl>()
            .AddSingleton<IChatDownloadManager, ChatDownloadManagerImpl>()
            .AddSingleton<ICreateChatService, CreateChatServiceImpl>()
            .AddSingleton<ChatMessagesSourceFactory>()
            .AddSingleton<ChatItemFactory>()

            .AddSingleton<ILicenseService, LicenseServiceImpl>()
            .AddSingleton<IMyPhoneManager, MyPhoneManagerImpl>()
            .AddSingleton<IMyPhoneHttpClient, MyPhoneHttpClientImpl>()
            .AddSingleton<LegacyAuthenticator>()
            .AddSingleton<JwtAuthentificator>()
            .AddSingleton<ITokenService, TokenService>()
            .AddSingleton<IHttpClient, HttpClientImpl>()
            .AddSingleton<IDownloadManager, DownloadManagerImpl>()
            .AddSingleton<IPathProvider, PathProviderImpl>()
            .AddSingleton<ISchedulerProvider, SchedulerProviderImpl>()
            .AddSingleton<ILoggerFactory, LoggerFactoryImpl>()
            .AddSingleton<IAsserts, AssertsImpl>()
            .AddSingleton<IWebclientLinkRunner, WebclientLinkRunnerImpl>()
            .AddSingleton<IConstantProvider, ConstantProviderImpl>()
            .AddSingleton<ISharedVmStorage, SharedVmStorage>()
            .AddSingleton<IAudioDeviceSource, WindowsIAudioDeviceSourceImpl>()
            .AddSingleton<IAudioDeviceSelector, AudioDeviceSelectorImpl>()
            .AddSingleton<ILanguageSelector, WindowsLanguageSelectorImpl>()
            .AddSingleton<IAutoStartupService, WindowsAutoStartupServiceImpl>()
            
            .AddSingleton<IQueuesService, QueuesServiceImpl>()
            .AddSingleton<ILocalConnectionService, LocalConnectionServiceImpl>()
            .AddSingleton<IPhoneDeviceSelector, PhoneDeviceSelectorImpl>()
            .AddSingleton<IPhoneControlService, PhoneControlServiceImpl>()
            .AddSingleton<IRemoteCallsSource, RemoteCallsSourceImpl>()
            .AddSingleton<CallsStorage>()
            .AddSingleton<CallsFactory>()
            .AddSingleton<ICallInfoService, CallInfoServiceImpl>()
            .AddSingleton<ICallManager, CallManagerImpl>()
            .AddSingleton<ICore, CoreImpl>()
            .AddSingleton<IVceEngine, VceEngineImpl>()
            .AddSingleton<VceLogSink>()
            .AddSingleton<IRingtonePlayer, RingtonePlayerImpl>()
            .AddSingleton<IRingtoneManager, RingtoneManagerImpl>();
    }
}
