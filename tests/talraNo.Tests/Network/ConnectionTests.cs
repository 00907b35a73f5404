using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.License;
using _talraNo.Data.Network.MyPhone;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using talraNo.Tests.Calls;
using Xunit;

namespace talraNo.Tests.Network;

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
