using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Profiles;
using _talraNo.Telephony.Core;
using Serilog.Events;
using talraNo.Tests.Calls;
using Xunit;
using static talraNo.Tests.Calls.CallsHarness;

namespace talraNo.Tests.Engine;

/// <summary>
/// The engine jobs through App's container on stubs/vce: CallManagerImpl hands CoreImpl the engine's
/// configuration (settings, user agent) and the active profile's line once the EULA is accepted, and a line's
/// refused credentials to the re-provisioning.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class EngineCoreTests
{
    [Fact]
    public async Task TheActiveProfilesLineRegistersOnceTheEulaIsAcceptedAndARefusedPasswordReprovisions()
    {
        using var h = new CallsHarness();
        await h.SignIn();
        var core = h.Get<ICore>();
        await Task.Delay(200);
        Assert.Equal(new CoreState(false, false), await Wait(core.GetStateStream()));

        await h.AcceptEula();
        await h.Logged($"Line {h.Extension}: connected=1 registered=1");
        var started = Assert.Single(h.Log, e => e.RenderMessage().Contains("Engine initialized: sip port 5060, user agent 'talraNo20.0.9.0'"));
        Assert.Equal(LogEventLevel.Information, started.Level);
        // Each provisioning file the PBX stand-in hands out has a tunnel password of its own: the one the
        // EULA's acceptance fetched again is in place before the PBX changes the SIP password.
        var registry = h.Get<IProfileRegistry>();
        var provisioned = await Wait(registry.GetActiveProfileStream(), p => p.TunnelPwd != h.Profile.TunnelPwd);

        vce_stub_AddAccount(provisioned.AuthUser, "changed-on-the-pbx");
        // A changed setting restarts the engine; the line registers again and is refused.
        await h.Get<ISettingsService>().Save(Integrations.Harness.Setting<_talraNo.Data.Settings.BoolSettingDescriptor>("EchoCancellation"), true);

        await Wait(registry.GetActiveProfileStream(), p => p.TunnelPwd != provisioned.TunnelPwd);
        Assert.Equal(2, h.Log.Count(e => e.RenderMessage().Contains("Engine initialized: sip port")));
        Assert.Equal(new CoreState(true, false), await Wait(core.GetStateStream()));
    }

    [Fact]
    public async Task NoCallIsMadeOnALineThatIsNotConnected()
    {
        using var h = new CallsHarness();
        var registry = h.Get<IProfileRegistry>();
        await Wait(registry.GetProfilesStream()); // stored list loaded first
        registry.AddProfile($"<tconfig><EXTGUID>{h.Extension}</EXTGUID><Extension>{h.Extension}</Extension></tconfig>", true); // no PBX address
        await h.Get<_talraNo.Data.License.ILicenseService>().AcceptLicense();
        await Wait(h.Get<IVceEngine>().LineStream, line => line != null);

        var error = await Assert.ThrowsAsync<Exception>(() => Wait(h.Manager.MakeCall(new CallInitData("204", ""))));
        Assert.Equal("Line is not connected", error.Message);
    }
}
