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
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Network;

/// <summary>
/// The network layer as App.xaml.cs registers it, over the PBX stand-in and memory settings. The test
/// gives what has no Linux build yet: activation events (pushed by the test), the broadcast listener (quiet)
/// and the localisation service (resource keys).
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

/// <summary>Jobs 4 and 6 through MyPhoneManagerImpl: reconnect with backoff and a new token; the EULA gate (declining closes it again).</summary>
public class ConnectionTests
{
    [Fact]
    public async Task NothingConnectsUntilTheEulaIsAccepted()
    {
        using var net = new NetworkHarness();
        var profileGuid = await net.SignIn();

        Assert.Equal(MyPhoneManagerState.LicenseNotAccepted, await net.Get<IMyPhoneManager>().StateStream.FirstAsync());
        await Assert.ThrowsAsync<TimeoutException>(() => net.Connected(profileGuid, wait: TimeSpan.FromSeconds(3)));

        await net.Get<ILicenseService>().AcceptLicense();
        await net.Connected(profileGuid);

        await net.Get<ILicenseService>().DeclineLicense();
        await net.Get<IMyPhoneManager>().StateStream.FirstAsync(s => s == MyPhoneManagerState.LicenseNotAccepted).Timeout(SignInTests.Wait);
    }

    [Fact]
    public async Task DroppedSessionComesBackAndRevokedTokensAreRenewed()
    {
        using var net = new NetworkHarness();
        await net.Get<ILicenseService>().AcceptLicense();
        var profileGuid = await net.SignIn();
        var first = await net.Connected(profileGuid);

        await net.Pbx.DropSessionsAsync();
        var second = await net.Connected(profileGuid, first);

        // The saved refresh token no longer works: the manager fetches the provisioning file for a new one.
        await net.Pbx.ExpireTokensAsync();
        await net.Pbx.DropSessionsAsync();
        var third = await net.Connected(profileGuid, second);
        Assert.NotNull(await third.PerformRequest(new RequestGetSystemParameters().ToGm()).Timeout(SignInTests.Wait));
    }
}
