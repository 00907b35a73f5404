using System.Reactive.Concurrency;
using System.Reflection;
using _BRIVOLIA.Client.Platform;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo;
using _talraNo.Data.Util;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using Xunit;

namespace talraNo.Tests.AppStart;

/// <summary>
/// Job 1 of the app's start: the container App's constructor builds, made from App's own Register*
/// methods, gives each screen's entry view model.
/// </summary>
public sealed class AppContainerTests
{
    static readonly string[] EntryViewModels =
    {
        "_talraNo.Data.Shell.ShellVM",
        "_talraNo.Data.Dialer.UI.DialerPageVm",
        "_talraNo.Data.Contacts.UI.ContactsPageVm",
        "_talraNo.Data.Chats.UI.ChatListPageVm",
        "_talraNo.Data.CallHistory.UI.CallHistoryPageVm",
        "_talraNo.Data.Voicemail.UI.VoicemailsVM",
        "_talraNo.Data.Recordings.UI.RecordingsPageVm",
        "_talraNo.Data.Conferences.ConfListVm",
        "_talraNo.Data.Settings.UI.SettingsMenuVm",
        "_talraNo.Data.Panel.UI.PanelFramePageVm",
        "_talraNo.Data.Extensions.UI.TeamPageVm",
        "_talraNo.Data.Profiles.UI.LoginPageVm",
    };

    /// <summary>BuildFromApp's double of a Windows part, for a test's doubles to set up before the container is built.</summary>
    internal static T Double<T>(IServiceCollection services) => (T)services.Last(d => d.ServiceType == typeof(T)).ImplementationInstance;

    internal static ServiceProvider BuildFromApp(Action<IServiceCollection> doubles = null)
    {
        var services = new ServiceCollection();
        foreach (var register in new[] { "RegisterSingletons", "RegisterViewModels", "RegisterDataSources",
                                         "RegisterActivation", "RegisterWindows", "RegisterXapi" })
        {
            typeof(App).GetMethod(register, BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, new object[] { services });
        }
        services.AddLogging();

        // What cannot be made off Windows, and why (registered after App's, so these resolve):
        // SchedulerProviderImpl.Main is the WinUI dispatcher (starts WinRT).
        var schedulers = Substitute.For<ISchedulerProvider>();
        schedulers.Main.Returns(Scheduler.Default);
        schedulers.Single.Returns(new EventLoopScheduler());
        schedulers.Vce.Returns(new EventLoopScheduler());
        services.AddSingleton(schedulers);
        // Windows.Storage.ApplicationData (package storage): the settings, in memory.
        services.AddSingleton<ISettingsStorageProvider, MemoryStorageProvider>();
        // DataProtectionProvider (DPAPI) and the package's secure file.
        services.AddSingleton<IProtector, XorProtector>();
        services.AddSingleton<ISecureStorage, MemorySecureStorage>();
        // ResourceManager reads the PRI map the Windows packaging builds from Strings/*.resw.
        services.AddSingleton(Presence.PresenceHarness.Keys);
        // AppNotificationManager (Windows App SDK notifications, package identity).
        services.AddSingleton(Substitute.For<_talraNo.Activation.INotificationRegistrationManager>());
        // BadgeUpdateManager (the taskbar badge): the first unread count starts WinRT, whose finalizer
        // later crashes the test host.
        services.AddSingleton(Substitute.For<_talraNo.Platform.ITaskBarIcon>());
        // ToastNotificationManagerCompat (the toast activator of the package, kernel32 package identity).
        services.AddSingleton(Substitute.For<_talraNo.Data.Toast.ICallToastNotificationService>());
        // AppInstance (Windows App SDK single instance and activation arguments).
        services.AddSingleton(Substitute.For<_talraNo.Data.Util.IAppActivatedEventService>());
        // Windows.ApplicationModel.Package (the version of the installed package).
        services.AddSingleton<IConstantProvider, Network.SignInTests.Constants>();
        // Windows.Devices.Enumeration's device watcher (the audio devices).
        services.AddSingleton(Substitute.For<_talraNo.Data.Settings.IAudioDeviceSource>());
        // AppCapability (the microphone permission of the package).
        services.AddSingleton(Substitute.For<_talraNo.Platform.IMicrophoneService>());
        // Windows.Media.Playback.MediaPlayer (the ringtone).
        services.AddSingleton(Substitute.For<_talraNo.Telephony.Ringtone.IRingtonePlayer>());
        // The main window's message hook (global hotkeys).
        var hotKeys = Substitute.For<_talraNo.Platform.IGlobalHotKeyRegistration>();
        hotKeys.HotKeyPressedStream.Returns(System.Reactive.Linq.Observable.Never<_talraNo.Data.Settings.HotKeyOptionType>());
        services.AddSingleton(hotKeys);
        // App.MainWindow, the XAML main window (none off Windows).
        services.AddSingleton(Substitute.For<IAppWindowManager>());
        doubles?.Invoke(services);
        return services.BuildServiceProvider();
    }

    // Not resolved here, made only on Windows: QrCodeDialogVm (App makes it with the active profile's guid)
    // reads QrCodeData, and AboutDialogVm too makes WinRT objects.
    [Fact]
    public void EachScreensEntryViewModelResolvesFromAppsRegistrations()
    {
        using var provider = BuildFromApp();
        var failures = new List<string>();
        foreach (var name in EntryViewModels)
        {
            try
            {
                Assert.NotNull(provider.GetRequiredService(typeof(App).Assembly.GetType(name, true)!));
            }
            catch (Exception e)
            {
                failures.Add($"{name}: {e.GetBaseException().GetType().Name} {e.GetBaseException().Message}");
            }
        }
        Assert.True(failures.Count == 0, string.Join("\n", failures));
    }
}
