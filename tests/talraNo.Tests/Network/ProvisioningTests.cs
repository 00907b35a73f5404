using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.License;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using talraNo.Tests.AppStart;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Network;

/// <summary>
/// Job 5 (provisioning from a file): the provisioning file the PBX stand-in serves goes through the IProfileRegistry
/// App's container makes (ProfileRegistryImpl over ProfileParserImpl and 006's SecureSettingsService; AppContainerTests.BuildFromApp,
/// whose secure storage is memory) and becomes the active profile; a second provisioning replaces its settings.
/// </summary>
public class ProvisioningTests
{
    [Fact]
    public async Task ProvisioningFileAddsActiveProfileAndReprovisioningReplacesItsSettings()
    {
        using var pbx = new PbxStandIn("--Pbx:ProvisioningKey=provkey");
        using var http = new HttpClient { BaseAddress = pbx.BaseUrl };
        var link = $"provisioning/provkey/{PbxStandIn.Extension}.xml";
        using var app = AppContainerTests.BuildFromApp();
        var registry = app.GetRequiredService<IProfileRegistry>();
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

    /// <summary>
    /// The provisioning links race (a profile's reprovisioning links, local and public): one that fails first, as a local
    /// link does off site (nothing listens there), leaves the others racing, and the text comes from the one that answers.
    /// </summary>
    [Fact]
    public async Task ALinkThatFailsFirstLeavesTheOthersRacing()
    {
        using var pbx = new PbxStandIn("--Pbx:ProvisioningKey=provkey");
        using var app = AppContainerTests.BuildFromApp();
        var links = new[] { new Uri("https://127.0.0.1:1/provisioning.xml"), new Uri(pbx.BaseUrl, $"provisioning/provkey/{PbxStandIn.Extension}.xml") };

        var text = await app.GetRequiredService<IProvisioningEventHandler>().GetProvTextFromUrls(links).FirstAsync().Timeout(TimeSpan.FromSeconds(10));
        Assert.Contains($"<Extension>{PbxStandIn.Extension}</Extension>", text);
    }

    /// <summary>One active profile at a time: a second profile added as active takes over, and toggling switches back.</summary>
    [Fact]
    public async Task OnlyOneProfileIsActive()
    {
        using var app = AppContainerTests.BuildFromApp();
        var registry = app.GetRequiredService<IProfileRegistry>();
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
    /// ProvisioningEventHandlerImpl as App's container makes it, once the EULA is accepted: a provisioning file the app is
    /// opened with adds the active profile, and a provisioning link re-provisions it in place. Double: the activation
    /// events (Windows App SDK's AppInstance), pushed by the test as the platform hands them on (it keeps the last one).
    /// </summary>
    [Fact]
    public async Task FileAndLinkActivationsProvisionTheProfile()
    {
        using var pbx = new PbxStandIn("--Pbx:ProvisioningKey=provkey");
        var activations = new ReplaySubject<IAppActivationEvent>(1);
        var platform = Substitute.For<IAppActivatedEventService>();
        platform.LastProtocolEventStream.Returns(activations);
        using var app = AppContainerTests.BuildFromApp(s => s.AddSingleton(platform));
        var registry = app.GetRequiredService<IProfileRegistry>();
        var link = new Uri(pbx.BaseUrl, $"provisioning/provkey/{PbxStandIn.Extension}.xml");
        var file = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.3cxconfig");
        using var http = new HttpClient();
        await File.WriteAllTextAsync(file, await http.GetStringAsync(link));
        app.GetRequiredService<IMyPhoneManager>(); // started with the app; it starts the provisioning handler
        await app.GetRequiredService<ILicenseService>().AcceptLicense();

        activations.OnNext(new IAppActivationEvent.File([file]));
        var first = await registry.GetActiveProfileStream().Where(p => p != null).FirstAsync().Timeout(SignInTests.Wait);
        Assert.Equal(PbxStandIn.Extension, first.Number);

        activations.OnNext(new IAppActivationEvent.ProvisioningUrl(link));
        var profiles = await registry.GetProfilesStream().Where(ps => ps[0].TunnelPwd != first.TunnelPwd).FirstAsync().Timeout(SignInTests.Wait);
        Assert.Equal(first.Guid, Assert.Single(profiles).Guid);
        File.Delete(file);
    }
}
