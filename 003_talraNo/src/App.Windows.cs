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
using Microsoft.UI.Xaml;
using Serilog;
using WinUIEx;

namespace _talraNo;

/// <summary>
/// The start of App that needs the XAML compiler (InitializeComponent, the views): built on
/// Windows only. The DI wiring in App.xaml.cs builds everywhere.
/// </summary>
public partial class App
{
    private readonly ILogger _logger;
    private readonly ILoggerFactory _logFactory;

    public App()
    {
        InitializeComponent();

        // Registration order matters only for services registered more than once, where the last
        // one wins for single resolution. It also sets the enumeration order of the
        // IStartupActions set.
        RegisterSingletons(_services);
        RegisterViewModels(_services);
        RegisterDataSources(_services);
        RegisterActivation(_services);
        RegisterWindows(_services);
        RegisterXapi(_services);

        // Registered after all other services so that Microsoft.Extensions.Logging consumers write
        // to the same Serilog logger. The ILoggerFactory resolved below is the LoggerFactoryImpl
        // from RegisterSingletons, not the one AddLogging adds.
        _services.AddLogging(builder => builder.AddSerilog(LoggerConfigurator.Instance.Logger));

        // The provider is built from a snapshot of the collection, so registrations added to
        // _services after this line are never resolvable.
        _serviceProvider = _services.BuildServiceProvider();

        // Resolved once the provider exists, so it is the same singleton the exception handlers
        // close and flush.
        _logFactory = GetService<ILoggerFactory>();
        _logger = _logFactory.Get<App>();
        
        // This must follow BuildServiceProvider, because the static GetService reads
        // _serviceProvider through Current. It also relies on Current already referring to this
        // instance.
        RegisterSharedViewModels();

        var constantProvider = GetService<IConstantProvider>();
        // The label carries its own trailing separator, so a beta build logs "START - Beta, OS:
        // ..." and any other build logs "START - OS: ...".
        var betaLabel = constantProvider.IsBeta ? "Beta, " : string.Empty;
        // The OS and runtime versions are logged on every start, so each run's log records the
        // environment it ran on.
        _logger.Information("START - {BetaLabel}OS: {OsVersion}, Runtime version: {DotnetRuntime}", betaLabel,
            Environment.OSVersion, Environment.Version);

        // Beta builds let unhandled XAML and Rx errors end the process after logging. Other builds
        // log them and keep running.
        SetupExceptionHandlers(constantProvider.IsBeta);
    }

    private void SetupExceptionHandlers(bool crashAppOnException)
    {
        UnhandledException += (sender, e) =>
        {
            _logger.Fatal(e.Exception, "UNHANDLED EXCEPTION");

            // Leaving Handled false lets the process terminate, so the logs are flushed first or
            // the Fatal entry could be lost.
            if (crashAppOnException)
                _logFactory.CloseAndFlush();
            else
                e.Handled = true;
        };

        // This event cannot stop termination, so the logs are always flushed whatever IsBeta is.
        AppDomain.CurrentDomain.UnhandledException += (sender, args) =>

        {
            // ExceptionObject need not be an Exception. When it isn't, it is destructured into the
            // log through the @ operator instead.
            if (args.ExceptionObject is Exception e)
                _logger.Fatal(e, "UNHANDLED DOMAIN EXCEPTION - IsTerminating={IsTerminating}", args.IsTerminating);
            else
                _logger.Fatal("UNHANDLED DOMAIN EXCEPTION - IsTerminating:{IsTerminating}, exception object: {@ExceptionObject}", args.IsTerminating, args.ExceptionObject);

            // Flushing here runs whether or not the runtime reports IsTerminating.
            _logFactory.CloseAndFlush();
        };

        // Rx global exception handling
        ReactiveUI.RxApp.DefaultExceptionHandler = System.Reactive.Observer.Create<Exception>(e =>
        {
            _logger.Fatal(e, "UNHANDLED RX ERROR");
            if (crashAppOnException)
            {
                _logFactory.CloseAndFlush();
                // The wrapper keeps the original Rx error as its inner exception.
                throw new Exception("Unhandled rx error", e);
            }
        });

        // Marking the exception observed keeps unawaited task faults from escalating. They are
        // logged at Verbose only, so they do not show at normal log levels.
        TaskScheduler.UnobservedTaskException += (sender, e) =>
        {
            _logger.Verbose(e.Exception, "Unobserved task exception (probably not a problem)");
            // Without SetObserved the fault stays unobserved and can be reported again when the
            // task is finalized.
            e.SetObserved();
        };
    }

    /// <summary>
    /// Each chain lists the pages tied to one view model type in the shared storage. A page can
    /// appear in several chains, as ChatMessagesPage does with SharedChatVm and SelectedChatVm.
    /// These view models are registered as transient, so any sharing between pages comes from this
    /// storage, not from the container.
    /// </summary>
    private static void RegisterSharedViewModels()
    {
        var storage = GetService<ISharedVmStorage>();

        storage
            .AssociateVm<SharedChatVm>()
            .With<ChatListPage>()
            .With<ChatMessagesPage>()
            .With<ChatParticipantsPage>()
            .With<ContactPage>()
            .With<ChatSelectParticipantsPage>();

        storage
            .AssociateVm<SelectedChatVm>()
            .With<ChatMessagesPage>()
            .With<ChatParticipantsPage>()
            .With<ContactPage>()
            .With<ChatSelectParticipantsPage>();

        storage
            .AssociateVm<ParticipantsWizardVm>()
            .With<ChatCreatePage>()
            .With<ChatNamePage>();

        storage
            .AssociateVm<CallForwardingPageAccessSharedVm>()
            .With<CallForwardingSettingsPage>()
            .With<CallForwardingActiveStatusSettingsPage>()
            .With<CallForwardingInactiveStatusSettingsPage>();

        storage
            .AssociateVm<SharedScheduleConfVm>()
            .With<ScheduleConfPage>()
            .With<AddConfParticipantsPage>();

        storage
            .AssociateVm<SharedConferenceVm>()
            .With<ConferencePage>()
            .With<AddConfParticipantsPage>();
    }

    /// <summary>
    /// async void means an exception thrown after the await reaches the XAML UnhandledException
    /// handler rather than a caller. Notification registration runs before activation starts.
    /// </summary>
    protected override async void OnLaunched(LaunchActivatedEventArgs args)
    {
        GetService<INotificationRegistrationManager>().Register();

        // App activation
        var activationService = _serviceProvider.GetService<IActivationService>();
        // The null-tolerant GetService is used here, so a missing IActivationService silently
        // skips activation instead of throwing.
        if (activationService != null)
            await activationService.InitializeAsync(_serviceProvider);
    }

    /// <summary>
    /// Constructed outside the container on first use, which comes after the provider is built
    /// (its constructor resolves MainWindowVm), so it is not a registered service and only one
    /// exists per process.
    /// </summary>
    static partial void CreateMainWindow(ref WindowEx window) => window = new MainWindow();
}
