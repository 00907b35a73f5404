using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Util;
using Microsoft.Extensions.Logging.Abstractions;
using NSubstitute;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;

namespace talraNo.Tests.Colleagues;

/// <summary>
/// Signs in to the PBX stand-in and opens the MyPhone session as the Network tests do; the manager
/// hands that session out for <see cref="Profile"/>.
/// </summary>
internal sealed class SignedIn : IDisposable
{
    public const string Profile = "profile";
    public static readonly TimeSpan Wait = SignInTests.Wait;

    private readonly MyPhoneHttpClient _client;

    private SignedIn(PbxStandIn pbx, MyPhoneSessionImpl session, MyPhoneHttpClient client)
    {
        Pbx = pbx;
        Session = session;
        _client = client;
        Manager = Substitute.For<IMyPhoneManager>();
        Manager.GetSession(Profile).Returns(Observable.Return<IMyPhoneSession>(session));
    }

    public PbxStandIn Pbx { get; }
    public MyPhoneSessionImpl Session { get; }
    public IMyPhoneManager Manager { get; }
    public static SchedulerProviderImpl Scheduler { get; } = new();
    public static SerilogFactory Log { get; } = new();
    public static IAsserts Asserts { get; } = (IAsserts)Activator.CreateInstance(
        typeof(IAsserts).Assembly.GetType("_talraNo.Data.Util.AssertsImpl")!, Scheduler, Log)!;

    public static async Task<SignedIn> StartAsync()
    {
        var pbx = new PbxStandIn();
        var registry = SignInTests.NewRegistry();
        var tokens = SignInTests.NewTokenService(registry);
        var auth = await tokens.WebClientLogin(pbx.BaseUrl, PbxStandIn.Username, PbxStandIn.Password).Timeout(Wait);
        var authData = await new JwtAuthenticator(new HttpClientCore(), registry, null, tokens, Log, Scheduler)
            .CreateSession(MyPhoneUrlUtils.CreateFromBaseUrl(pbx.BaseUrl), auth.Token).Timeout(Wait);
        var client = new MyPhoneHttpClient(new HttpClientCore(), NullLogger<MyPhoneHttpClient>.Instance);
        var session = new MyPhoneSessionImpl(Profile, authData, client, Log, Scheduler, new FwProfileParserImpl(null), Asserts);
        await session.State.MyInfoStream.FirstAsync(info => info?.MyProfiles != null).Timeout(Wait);
        await session.StatusStream.FirstAsync(status => status == SessionStatus.Connected).Timeout(Wait);
        return new SignedIn(pbx, session, client);
    }

    /// <summary>The first value of the stream that passes the check, within the wait.</summary>
    public static Task<T> Until<T>(IObservable<T> stream, Func<T, bool> check) => stream.FirstAsync(check).Timeout(Wait).ToTask();

    public void Dispose()
    {
        Session.Dispose();
        _client.Dispose();
        Pbx.Dispose();
    }
}
