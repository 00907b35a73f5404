using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Headsets;
using _talraNo.Headsets.Yealink;
using _talraNo.Platform;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using talraNo.Tests.AppStart;
using Xunit;
using YealinkUsbSDK;

namespace talraNo.Tests.Headsets;

/// <summary>
/// IDevicesRepo as App's container makes it (AppContainerTests.BuildFromApp, no sign-in: no call is needed), over the
/// three vendors the container gives: Fenlario over the connector stand-in, Yealink over stubs/yealink, Poly with App's
/// PolyDevicesServiceImpl. Doubled: the Windows HID device list it reads (WinRT DeviceInformation and hid.dll). The
/// choice saved in an earlier run is saved through the container's settings service before the repo starts.
/// </summary>
[Collection("Fenlario connector")]
public sealed class DevicesRepoTests
{
    [Fact]
    public async Task ListMergesAllVendorsAndRestoresTheSavedChoice()
    {
        var control = new TcpListener(IPAddress.Loopback, 0);
        control.Start();
        Environment.SetEnvironmentVariable("DEVICECONNECTOR_CONTROL_PORT", ((IPEndPoint)control.LocalEndpoint).Port.ToString());
        UsbBus.Plug("YL-SAVED", "Yealink saved");
        var hid = Substitute.For<IHidDevicesService>();
        hid.GetHidDevicesAsync(Arg.Any<int>(), HidDeviceType.TelephonyHeadset).Returns([new HidDeviceInfo("hid-2", 1151, "Poly desk", "SN-POLY-2")]);
        using var app = AppContainerTests.BuildFromApp(s => s.AddSingleton(hid));
        var settings = app.GetRequiredService<ISettingsService>();
        await settings.Save(Integrations.Harness.Setting<_talraNo.Data.Settings.BoolSettingDescriptor>("HeadsetIntegrations"), true);
        await settings.Save(Integrations.Harness.Setting<_talraNo.Data.Settings.StringSettingDescriptor>("HeadsetIntegrationsPreferedDeviceId"), "YL-SAVED");

        var repo = app.GetRequiredService<IDevicesRepo>();
        var items = await repo.Items.FirstAsync(list => list.Any(i => i.Device.Vendor == Vendor.Fenlario && i.Device.Id != "")
            && list.Any(i => i.Device.Id == "SN-POLY-2") && list.Any(i => i.Device.Id == "YL-SAVED" && i.IsSelected)).Timeout(TimeSpan.FromSeconds(20));
        Assert.Single(items, i => i.IsSelected);
        await app.GetRequiredService<YealinkManager>().StateStream.FirstAsync(s => s.ActiveDevice?.Id == "YL-SAVED").Timeout(TimeSpan.FromSeconds(10));
        repo.SetEnabled(false);
        control.Stop();
    }
}
