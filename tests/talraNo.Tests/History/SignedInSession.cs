using System.Reactive.Linq;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Util;
using Microsoft.Extensions.Logging.Abstractions;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;

namespace talraNo.Tests.History;

/// <summary>
/// The PBX stand-in and a MyPhone session signed in to it as SessionTests does, handed out by a
/// manager as MyPhoneManagerImpl hands out the active profile's session (MyPhoneManagerImpl itself
/// has no harness yet).
/// </summary>
internal sealed class SignedInSession : IDisposable
{
    public const string Profile = "profile";
    private readonly PbxStandIn _pbx = new();
    private IMyPhoneSession _session;

    private sealed class OneSession(IMyPhoneSession session) : IMyPhoneManager
    {
        public void SetActivityState(bool active) { }
        public void TriggerReconnectAttempt() { }
        public IObservable<MyPhoneManagerState> StateStream => Observable.Never<MyPhoneManagerState>();
        public IObservable<IMyPhoneSession> GetSession(string profileGuid) => Observable.Return(session);
    }

    /// <summary>Answers each text key with the key itself.</summary>
    public sealed class KeyLocalization : ILocalizationService
    {
        public string GetString(string localizationKey) => localizationKey;
        public string GetString(string localizationKey, params object[] formatParams) => localizationKey;
    }

    public async Task<IMyPhoneManager> Manager()
    {
        var registry = SignInTests.NewRegistry();
        var tokens = SignInTests.NewTokenService(registry);
        var log = new SerilogFactory();
        var scheduler = new SchedulerProviderImpl();
        var auth = await tokens.WebClientLogin(_pbx.BaseUrl, PbxStandIn.Username, PbxStandIn.Password).Timeout(SignInTests.Wait);
        var authData = await new JwtAuthenticator(new HttpClientCore(), registry, null, tokens, log, scheduler)
            .CreateSession(MyPhoneUrlUtils.CreateFromBaseUrl(_pbx.BaseUrl), auth.Token).Timeout(SignInTests.Wait);
        var asserts = (IAsserts)Activator.CreateInstance(typeof(IAsserts).Assembly.GetType("_talraNo.Data.Util.AssertsImpl")!, scheduler, log)!;
        _session = new MyPhoneSessionImpl(Profile, authData,
            new MyPhoneHttpClient(new HttpClientCore(), NullLogger<MyPhoneHttpClient>.Instance), log, scheduler, null, asserts);
        await _session.StatusStream.FirstAsync(s => s == SessionStatus.Connected).Timeout(SignInTests.Wait);
        return new OneSession(_session);
    }

    public void Dispose()
    {
        (_session as IDisposable)?.Dispose();
        _pbx.Dispose();
    }
}
