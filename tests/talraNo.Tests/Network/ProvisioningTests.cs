using System.Reactive.Linq;
using _BRIVOLIA.Client.Platform;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.License;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using Microsoft.Extensions.Logging.Abstractions;
using Serilog;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Network;

/// <summary>
/// Job 5 (provisioning from a file): the provisioning file the PBX serves goes through the app's
/// ProfileRegistryImpl and ProfileParserImpl (as App.xaml.cs registers them, over 006's
/// SecureSettingsService) and becomes the active profile; a second provisioning replaces its settings.
/// </summary>
public class ProvisioningTests
{


    private static ProfileRegistryImpl NewRegistry() => new(new ProfileParserImpl(),
        new SecureSettingsService(NullLogger<SecureSettingsService>.Instance, new MemorySecureStorage()),
        new SchedulerProviderImpl(), new SerilogFactory());

    [Fact]
    public async Task ProvisioningFileAddsActiveProfileAndReprovisioningReplacesItsSettings()
    {
        using var pbx = new PbxStandIn("--Pbx:ProvisioningKey=provkey");
        using var http = new HttpClient { BaseAddress = pbx.BaseUrl };
        var link = $"provisioning/provkey/{PbxStandIn.Extension}.xml";
        var registry = NewRegistry();
        await registry.GetProfilesStream().FirstAsync().Timeout(TimeSpan.FromSeconds(10));

        registry.AddProfile(await http.GetStringAsync(link), activateProfile: true);
        var first = await registry.GetActiveProfileStream().Where(p => p != null).FirstAsync().Timeout(TimeSpan.FromSeconds(10));
        Assert.Equal(PbxStandIn.Extension, first.Number);
        Assert.Equal(PbxStandIn.AuthPass, first.AuthPassword);
        Assert.Equal(new Uri(pbx.BaseUrl, "myphone/MPWebService.asmx").ToString(), first.MyPhoneUrls[0]);

        registry.AddProfile(await http.GetStringAsync(link), activateProfile: false);
        var profiles = await registry.GetProfilesStream().Where(ps => ps[0].TunnelPwd != first.TunnelPwd).FirstAsync().Timeout(TimeSpan.FromSeconds(10));
        Assert.Single(profiles);
        Assert.Equal(first.Guid, profiles[0].Guid);
        Assert.True(profiles[0].IsActive);
    }

    /// <summary>One active profile at a time: a second profile added as active takes over, and toggling switches back.</summary>
    [Fact]
    public async Task OnlyOneProfileIsActive()
    {
        var registry = NewRegistry();
        string Xml(string guid) => $"<tconfig><EXTGUID>{guid}</EXTGUID><Extension>{guid}</Extension><MyPhoneServerLocalSSLAddr>https://localhost/</MyPhoneServerLocalSSLAddr></tconfig>";
        await registry.GetProfilesStream().FirstAsync().Timeout(TimeSpan.FromSeconds(10)); // the stored list is loaded first
        registry.AddProfile(Xml("100"), activateProfile: true);
        registry.AddProfile(Xml("200"), activateProfile: true);
        await registry.GetActiveProfileStream().Where(p => p?.Guid == "200").FirstAsync().Timeout(TimeSpan.FromSeconds(10));
        Assert.Equal(2, (await registry.GetProfilesStream().FirstAsync()).Count);

        registry.ToggleActiveProfile("100");
        var profiles = await registry.GetProfilesStream().Where(ps => ps.Any(p => p.Guid == "100" && p.IsActive)).FirstAsync().Timeout(TimeSpan.FromSeconds(10));
        Assert.Single(profiles, p => p.IsActive);
    }

    /// <summary>
    /// ProvisioningEventHandlerImpl once the EULA is accepted: a provisioning file the app is opened with
    /// adds the active profile, and a provisioning link re-provisions it in place.
    /// </summary>
    [Fact]
    public async Task FileAndLinkActivationsProvisionTheProfile()
    {
        using var net = new NetworkHarness("--Pbx:ProvisioningKey=provkey");
        var registry = net.Get<IProfileRegistry>();
        var link = new Uri(net.Pbx.BaseUrl, $"provisioning/provkey/{PbxStandIn.Extension}.xml");
        var file = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.3cxconfig");
        using var http = new HttpClient();
        await File.WriteAllTextAsync(file, await http.GetStringAsync(link));
        net.Get<IMyPhoneManager>(); // started with the app; it starts the provisioning handler
        await net.Get<ILicenseService>().AcceptLicense();

        net.Activations.OnNext(new IAppActivationEvent.File([file]));
        var first = await registry.GetActiveProfileStream().Where(p => p != null).FirstAsync().Timeout(SignInTests.Wait);
        Assert.Equal(PbxStandIn.Extension, first.Number);

        net.Activations.OnNext(new IAppActivationEvent.ProvisioningUrl(link));
        var profiles = await registry.GetProfilesStream().Where(ps => ps[0].TunnelPwd != first.TunnelPwd).FirstAsync().Timeout(SignInTests.Wait);
        Assert.Equal(first.Guid, Assert.Single(profiles).Guid);
        File.Delete(file);
    }
}
