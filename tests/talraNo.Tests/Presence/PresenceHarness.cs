using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Microsoft.Extensions.Logging.Abstractions;
using NSubstitute;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;

namespace talraNo.Tests.Presence;

/// <summary>
/// Signed in to stubs/pbx as the network tests do: the provisioned profile is the active one, its
/// MyPhone session is connected, and a manager hands that session out (MyPhoneManagerImpl waits
/// on the licence and settings services). The presence classes are made as App.xaml.cs registers them.
/// </summary>
internal sealed class PresenceHarness : IDisposable
{
    /// <summary>The stand-in's setting for a PBX with a team, its calls, parkings and queue (stubs/pbx/Presence.cs).</summary>
    internal const string Team = "--Pbx:Team=on";

    internal static readonly ILocalizationService Keys = KeyLocalization();

    private static ILocalizationService KeyLocalization()
    {
        var loc = Substitute.For<ILocalizationService>();
        loc.GetString(Arg.Any<string>()).Returns(call => call.Arg<string>());
        loc.GetString(Arg.Any<string>(), Arg.Any<object[]>()).Returns(call => call.Arg<string>());
        return loc;
    }

    public ProfileRegistryImpl Registry { get; private init; }
    public string Profile { get; private init; }
    public MyPhoneSessionImpl Session { get; private init; }
    public IMyPhoneManager Manager { get; private init; }
    public ITokenService Tokens { get; private init; }
    public SchedulerProviderImpl Scheduler { get; } = new();
    public SerilogFactory Log { get; } = new();
    public IAsserts Asserts { get; private init; }
    public ExtensionsServiceImpl Extensions => new(Manager, Keys, new FwProfileParserImpl(Keys));

    /// <summary>The forwarding profiles as App registers them (FwProfileServiceImpl, internal).</summary>
    public IFwProfilesService FwProfiles => (IFwProfilesService)Activator.CreateInstance(
        typeof(IFwProfilesService).Assembly.GetType("_talraNo.Data.FwProfiles.FwProfileServiceImpl")!, Manager, new FwProfileParserImpl(Keys))!;

    /// <summary>The view models' schedulers: Scheduler's, with Main on the thread pool (SchedulerProviderImpl.Main is WinUI's dispatcher).</summary>
    public ISchedulerProvider UiSchedulers
    {
        get
        {
            var schedulers = Substitute.For<ISchedulerProvider>();
            schedulers.Main.Returns(System.Reactive.Concurrency.Scheduler.Default);
            schedulers.Single.Returns(Scheduler.Single);
            schedulers.Vce.Returns(Scheduler.Vce);
            return schedulers;
        }
    }

    internal static async Task<PresenceHarness> SignIn(PbxStandIn pbx)
    {
        var registry = SignInTests.NewRegistry();
        // The token service as App makes it, with the profile settings its REST API (xapi) tokens are kept in.
        var tokens = (ITokenService)Activator.CreateInstance(typeof(ITokenService).Assembly.GetType("_talraNo.Data.Network.MyPhone.Authentication.TokenService")!,
            new HttpClientCore(), new SignInTests.Constants(), new SerilogFactory(), new SchedulerProviderImpl(),
            new ProfileSettingsService(new MemoryStorageProvider(), new XorProtector()), registry)!;
        var scheduler = new SchedulerProviderImpl();
        var log = new SerilogFactory();
        var auth = await tokens.WebClientLogin(pbx.BaseUrl, PbxStandIn.Username, PbxStandIn.Password).Timeout(SignInTests.Wait);
        var client = new MyPhoneHttpClient(new HttpClientCore(), NullLogger<MyPhoneHttpClient>.Instance);
        var provLink = await new MyphoneProvisioningImpl(client, tokens, scheduler).GetProvisionFileFromMyPhone(auth.Token, pbx.BaseUrl).Timeout(SignInTests.Wait);
        using (var http = new HttpClient())
            registry.AddProfile(await http.GetStringAsync(new Uri(pbx.BaseUrl, provLink)), true);
        var profile = (await registry.GetActiveProfileStream().Where(p => p != null).FirstAsync().Timeout(SignInTests.Wait)).Guid;

        var authData = await new JwtAuthenticator(new HttpClientCore(), registry, null, tokens, log, scheduler)
            .CreateSession(MyPhoneUrlUtils.CreateFromBaseUrl(pbx.BaseUrl), auth.Token).Timeout(SignInTests.Wait);
        var asserts = (IAsserts)Activator.CreateInstance(typeof(IAsserts).Assembly.GetType("_talraNo.Data.Util.AssertsImpl")!, scheduler, log)!;
        var session = new MyPhoneSessionImpl(profile, authData, client, log, scheduler, new FwProfileParserImpl(Keys), asserts);
        var manager = Substitute.For<IMyPhoneManager>();
        manager.GetSession(profile).Returns(Observable.Return<IMyPhoneSession>(session));
        await session.State.MyInfoStream.FirstAsync(info => info?.MyProfiles != null).Timeout(SignInTests.Wait);
        await session.StatusStream.FirstAsync(s => s == SessionStatus.Connected).Timeout(SignInTests.Wait);
        return new PresenceHarness { Registry = registry, Profile = profile, Session = session, Manager = manager, Asserts = asserts, Tokens = tokens };
    }

    private PbxStandIn _ownPbx;

    /// <summary>Starts a PBX stand-in of its own (stopped with the harness) and signs in to it.</summary>
    internal static async Task<PresenceHarness> Start(params string[] settings)
    {
        var pbx = new PbxStandIn(settings);
        try
        {
            var app = await SignIn(pbx);
            app._ownPbx = pbx;
            return app;
        }
        catch
        {
            pbx.Dispose();
            throw;
        }
    }

    internal static readonly TimeSpan Wait = SignInTests.Wait;

    /// <summary>The first value of the stream that passes the check, within the wait.</summary>
    internal static Task<T> Until<T>(IObservable<T> stream, Func<T, bool> check) => stream.FirstAsync(check).Timeout(Wait).ToTask();

    public void Dispose()
    {
        Session.Dispose();
        _ownPbx?.Dispose();
    }
}
