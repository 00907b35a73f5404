using System.Collections.Immutable;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using _BRIVOLIA.Client.Platform;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.License;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Profiles;
using _talraNo.Data.Profiles.Broadcast;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Microsoft.Extensions.DependencyInjection;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using talraNo.Tests.Calls;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Network;

/// <summary>
/// The network layer as App.xaml.cs registers it, over the PBX stand-in and memory settings. The test
/// gives what has no Linux build yet: activation events (pushed by the test), the broadcast listener (quiet)
/// and the localisation service (resource keys). Left only for Chats/ChatServiceTests.cs's ChatHarness: ConnectionTests
/// below runs on App's container.
/// </summary>
internal sealed class NetworkHarness : IDisposable, IAppActivatedEventService, IBroadcastProvisioning
{
    public readonly PbxStandIn Pbx;
    /// <summary>What the platform hands on as the app is started by a link or a file (the last one, as the app keeps it).</summary>
    public readonly ReplaySubject<IAppActivationEvent> Activations = new(1);
    private readonly ServiceProvider _provider;

    public NetworkHarness(params string[] pbxSettings)
    {
        Pbx = new PbxStandIn(pbxSettings);
        var app = typeof(IMyPhoneManager).Assembly;
        _provider = new ServiceCollection()
            .AddLogging()
            .AddSingleton<ISettingsStorageProvider, MemoryStorageProvider>()
            .AddSingleton<ISecureStorage, MemorySecureStorage>()
            .AddSingleton<IProtector, XorProtector>()
            .AddSingleton<IAppActivatedEventService>(this)
            .AddSingleton<IBroadcastProvisioning>(this)
            .AddSingleton<IConstantProvider, SignInTests.Constants>()
            .AddSingleton(typeof(IAsserts), app.GetType("_talraNo.Data.Util.AssertsImpl")!)
            .AddSingleton<ILoggerFactory, SerilogFactory>()
            .AddSingleton<ISchedulerProvider, SchedulerProviderImpl>()
            .AddSingleton<IHttpClient, HttpClientCore>()
            .AddSingleton(typeof(ITokenService), app.GetType("_talraNo.Data.Network.MyPhone.Authentication.TokenService")!)
            .AddSingleton<JwtAuthenticator>()
            .AddSingleton<LegacyAuthenticator>()
            .AddSingleton<IMyPhoneManager, MyPhoneManagerImpl>()
            .AddSingleton<IMyPhoneHttpClient, MyPhoneHttpClient>()
            .AddSingleton<IProfileSettingsService, ProfileSettingsService>()
            .AddSingleton<ISecureSettingsService, SecureSettingsService>()
            .AddSingleton<ISettingsService, SettingsService>()
            .AddSingleton(Presence.PresenceHarness.Keys)
            .AddSingleton<IFwProfileParser, FwProfileParserImpl>()
            .AddSingleton<TokenUpdater>()
            .AddSingleton<IMyPhoneProvisioning, MyphoneProvisioningImpl>()
            .AddSingleton<IProvisioningEventHandler, ProvisioningEventHandlerImpl>()
            .AddSingleton<IProfileParser, ProfileParserImpl>()
            .AddSingleton<IProfileRegistry, ProfileRegistryImpl>()
            .AddSingleton<ILicenseService, LicenseServiceImpl>()
            .BuildServiceProvider();
    }

    public T Get<T>() => _provider.GetRequiredService<T>();

    /// <summary>A view model as the container makes it (App.xaml.cs registers it transient), with the given doubles.</summary>
    public T Make<T>(params object[] doubles) => ActivatorUtilities.CreateInstance<T>(_provider, doubles);

    /// <summary>LoginPageVm's sign-in: web client login, the provisioning link, its file, the active profile.</summary>
    public async Task<string> SignIn()
    {
        var auth = await Get<ITokenService>().WebClientLogin(Pbx.BaseUrl, PbxStandIn.Username, PbxStandIn.Password, "").Timeout(SignInTests.Wait);
        var link = await Get<IMyPhoneProvisioning>().GetProvisionFileFromMyPhone(auth.Token, Pbx.BaseUrl).Timeout(SignInTests.Wait);
        var xml = await Get<IProvisioningEventHandler>().GetProvTextFromUrls(ImmutableArray.Create(new Uri(Pbx.BaseUrl, link))).Timeout(SignInTests.Wait);
        Get<IProfileRegistry>().AddProfile(xml, true);
        return (await Get<IProfileRegistry>().GetActiveProfileStream().Where(p => p != null).FirstAsync().Timeout(SignInTests.Wait)).Guid;
    }

    /// <summary>The next connected session of the profile that is not <paramref name="previous"/>.</summary>
    public Task<IMyPhoneSession> Connected(string profileGuid, IMyPhoneSession previous = null, TimeSpan? wait = null) =>
        Get<IMyPhoneManager>().GetSession(profileGuid)
            .Where(s => s != null && s != previous)
            .SelectMany(s => s.StatusStream.Where(st => st == SessionStatus.Connected).Select(_ => s))
            .FirstAsync().Timeout(wait ?? SignInTests.Wait).ToTask();

    public IObservable<IAppActivationEvent> LastProtocolEventStream => Activations;
    public IObservable<IReadOnlyDictionary<string, string>> NotificationActivationStream => Observable.Never<IReadOnlyDictionary<string, string>>();
    public IObservable<Uri> UrlReceivedStream => Observable.Never<Uri>();
    public void Start() { }
    public void Stop() { }

    public void Dispose()
    {
        _provider.Dispose();
        Pbx.Dispose();
    }
}

/// <summary>
/// Jobs 4 and 6 through App's MyPhoneManagerImpl, signed in on App's login page to the PBX stand-in (CallsHarness): reconnect
/// with backoff and a new token; the EULA gate (declining closes it again), accepted and declined through App's ILicenseService.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class ConnectionTests
{
    [Fact]
    public async Task NothingConnectsUntilTheEulaIsAccepted()
    {
        using var app = new CallsHarness();
        await app.SignIn();
        var manager = app.Get<IMyPhoneManager>();

        Assert.Equal(MyPhoneManagerState.LicenseNotAccepted, await manager.StateStream.FirstAsync());
        await Assert.ThrowsAsync<TimeoutException>(() => Connected(app, wait: TimeSpan.FromSeconds(3)));

        await app.Get<ILicenseService>().AcceptLicense();
        await Connected(app);

        await app.Get<ILicenseService>().DeclineLicense();
        await manager.StateStream.FirstAsync(s => s == MyPhoneManagerState.LicenseNotAccepted).Timeout(SignInTests.Wait);
    }

    [Fact]
    public async Task DroppedSessionComesBackAndRevokedTokensAreRenewed()
    {
        using var app = await CallsHarness.Ready();
        var first = await Connected(app);

        await app.Pbx.DropSessionsAsync();
        var second = await Connected(app, first);

        // The saved refresh token no longer works: the manager fetches the provisioning file for a new one.
        await app.Pbx.ExpireTokensAsync();
        await app.Pbx.DropSessionsAsync();
        var third = await Connected(app, second);
        Assert.NotNull(await third.PerformRequest(new RequestGetSystemParameters().ToGm()).Timeout(SignInTests.Wait));
    }

    /// <summary>The next connected session of the signed-in profile, from App's IMyPhoneManager, that is not <paramref name="previous"/>.</summary>
    private static Task<IMyPhoneSession> Connected(CallsHarness app, IMyPhoneSession previous = null, TimeSpan? wait = null) =>
        app.Get<IMyPhoneManager>().GetSession(app.Profile.Guid)
            .Where(s => s != null && s != previous)
            .SelectMany(s => s.StatusStream.Where(st => st == SessionStatus.Connected).Select(_ => s))
            .FirstAsync().Timeout(wait ?? SignInTests.Wait).ToTask();
}
