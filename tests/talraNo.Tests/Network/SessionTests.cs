/*
 * Signs in against a local PbxStandIn and opens a MyPhone session with the resulting token. It
 * then checks that the first channel message carrying MyInfo names the expected extension, that
 * the status reaches Connected, and that a request is answered with system parameters. Every await
 * is capped by SignInTests.Wait, so a silent server fails the test instead of hanging it.
 */
using System.Reactive.Linq;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using Microsoft.Extensions.Logging.Abstractions;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Network;

/// <summary>
/// Job 3: after sign-in, JwtAuthenticator opens a MyPhone session; MyPhoneSessionImpl's channel
/// brings MyInfo and a system parameters request gets its reply.
/// </summary>
public class SessionTests
{
    [Fact]
    public async Task SessionReceivesMyInfoAndAnswersRequests()
    {
        using var pbx = new PbxStandIn();
        var registry = SignInTests.NewRegistry();
        var tokens = SignInTests.NewTokenService(registry);
        var log = new SerilogFactory();
        var scheduler = new SchedulerProviderImpl();
        var auth = await tokens.WebClientLogin(pbx.BaseUrl, PbxStandIn.Username, PbxStandIn.Password).Timeout(SignInTests.Wait);

        var authData = await new JwtAuthenticator(new HttpClientCore(), registry, null, tokens, log, scheduler)
            .CreateSession(MyPhoneUrlUtils.CreateFromBaseUrl(pbx.BaseUrl), auth.Token).Timeout(SignInTests.Wait);
        using var client = new MyPhoneHttpClient(new HttpClientCore(), NullLogger<MyPhoneHttpClient>.Instance);
        // AssertsImpl is looked up by full type name in the assembly that defines IAsserts and is
        // built with the scheduler and log factory; if the name does not resolve, CreateInstance
        // receives null and the test fails with an exception.
        var asserts = (IAsserts)Activator.CreateInstance(typeof(IAsserts).Assembly.GetType("_talraNo.Data.Util.AssertsImpl")!, scheduler, log)!;
        using var session = new MyPhoneSessionImpl("profile", authData, client, log, scheduler, new _talraNo.Data.FwProfiles.FwProfileParserImpl(Presence.PresenceHarness.Keys), asserts);

        var myInfo = await session.ChannelStream.Where(gm => gm.MyInfo != null).FirstAsync().Timeout(SignInTests.Wait);
        Assert.Equal(PbxStandIn.Extension, myInfo.MyInfo.Number);
        await session.StatusStream.FirstAsync(s => s == SessionStatus.Connected).Timeout(SignInTests.Wait);
        var reply = await session.PerformRequest(new RequestGetSystemParameters().ToGm()).Timeout(SignInTests.Wait);
        Assert.NotNull(reply.SystemParameters);
    }
}
