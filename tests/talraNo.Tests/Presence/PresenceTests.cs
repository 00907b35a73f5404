using System.Reactive.Linq;
using _talraNo.Data.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Util;
using Microsoft.Extensions.Logging.Abstractions;
using NSubstitute;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Presence;

/// <summary>
/// Presence of the colleagues as ExtensionsServiceImpl (App: IExtensionsService) reads it from a
/// session signed in to stubs/pbx, which pushes its team after MyInfo.
/// </summary>
public class PresenceTests
{
    internal const string Profile = "profile";

    internal static readonly ILocalizationService Keys = KeyLocalization();

    private static ILocalizationService KeyLocalization()
    {
        var loc = Substitute.For<ILocalizationService>();
        loc.GetString(Arg.Any<string>()).Returns(call => call.Arg<string>());
        return loc;
    }

    /// <summary>A MyPhone session signed in to the stand-in, and a manager that hands it out for <see cref="Profile"/>.</summary>
    internal static async Task<(MyPhoneSessionImpl Session, IMyPhoneManager Manager)> SignIn(PbxStandIn pbx)
    {
        var registry = SignInTests.NewRegistry();
        var tokens = SignInTests.NewTokenService(registry);
        var log = new SerilogFactory();
        var scheduler = new SchedulerProviderImpl();
        var auth = await tokens.WebClientLogin(pbx.BaseUrl, PbxStandIn.Username, PbxStandIn.Password).Timeout(SignInTests.Wait);
        var authData = await new JwtAuthenticator(new HttpClientCore(), registry, null, tokens, log, scheduler)
            .CreateSession(MyPhoneUrlUtils.CreateFromBaseUrl(pbx.BaseUrl), auth.Token).Timeout(SignInTests.Wait);
        var client = new MyPhoneHttpClient(new HttpClientCore(), NullLogger<MyPhoneHttpClient>.Instance);
        var asserts = (IAsserts)Activator.CreateInstance(typeof(IAsserts).Assembly.GetType("_talraNo.Data.Util.AssertsImpl")!, scheduler, log)!;
        var session = new MyPhoneSessionImpl(Profile, authData, client, log, scheduler, new FwProfileParserImpl(Keys), asserts);
        var manager = Substitute.For<IMyPhoneManager>();
        manager.GetSession(Profile).Returns(Observable.Return<IMyPhoneSession>(session));
        await session.StatusStream.FirstAsync(s => s == SessionStatus.Connected).Timeout(SignInTests.Wait);
        return (session, manager);
    }

    [Fact]
    public async Task TeamShowsTheColleaguesWithTheirPresence()
    {
        using var pbx = new PbxStandIn();
        var (session, manager) = await SignIn(pbx);
        using var _ = session;
        var extensions = new ExtensionsServiceImpl(manager, Keys, new FwProfileParserImpl(Keys));

        var team = await extensions.GetExtensionsStream(Profile).FirstAsync(list => list.Count == 5).Timeout(SignInTests.Wait);
        Assert.Equal(["1000", "1001", "1002", "1003", "1004"], team.Select(ext => ext.FullNumber).Order());
        Assert.Equal(ExtensionStatusType.Busy, extensions.GetExtStatusType(team.Single(ext => ext.Number == "1002")));

        var away = await extensions.GetExtensionStatusStream(Profile, "1003").FirstAsync(status => status != null).Timeout(SignInTests.Wait);
        Assert.Equal(ExtensionStatusType.Dnd, away.Type);
        Assert.Equal("t_Dnd/Text", away.Message.StatusText);
        var offline = await extensions.GetExtensionStatusStream(Profile, "1004", string.Empty).FirstAsync(status => status != null).Timeout(SignInTests.Wait);
        Assert.Equal(ExtensionStatusType.Unknown, offline.Type);
        var mine = await extensions.GetMyExtensionStatusStream(Profile).FirstAsync(status => status != null).Timeout(SignInTests.Wait);
        Assert.Equal(("1000, t_Available/Text", ExtensionStatusType.Available), (mine.Message.StatusText, mine.Type));

        await extensions.MarkAsFavorite(Profile, "1001", true).Timeout(SignInTests.Wait);
    }

    [Theory]
    [InlineData(FwProfileType.Dnd, true, false, true, ExtensionStatusType.Unknown)]
    [InlineData(FwProfileType.Dnd, true, true, true, ExtensionStatusType.Ringing)]
    [InlineData(FwProfileType.Dnd, true, true, false, ExtensionStatusType.Busy)]
    [InlineData(FwProfileType.CustomAway, false, true, false, ExtensionStatusType.CustomAway)]
    [InlineData(null, false, true, false, ExtensionStatusType.Unknown)]
    public void StatusTypeRanksRegistrationRingingBusyThenProfile(FwProfileType? profile, bool busy, bool registered, bool ringing, ExtensionStatusType expected)
    {
        var extensions = new ExtensionsServiceImpl(Substitute.For<IMyPhoneManager>(), Keys, new FwProfileParserImpl(Keys));
        Assert.Equal(expected, extensions.GetExtStatusType(profile, busy, registered, ringing));
    }
}
