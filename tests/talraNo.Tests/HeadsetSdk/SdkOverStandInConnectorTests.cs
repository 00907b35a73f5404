/*
 * Starts the SDK as the app does and drives the connector named in its config over a TCP control
 * port. The test listens on a free loopback port, publishes that port in
 * DEVICECONNECTOR_CONTROL_PORT before InitSdk, then accepts the connector's connection. Over it
 * the test writes headset input lines (button, attach, detach) and reads light lines. The
 * collection attribute keeps these tests from running in parallel with others sharing the
 * connector.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.Modules.EasyCallControl;
using Fenlario.NET.Sdk.Modules.EasyCallControl.Types;
using Xunit;

namespace talraNo.Tests.HeadsetSdk;

/// <summary>
/// The SDK as the app starts it: fenlario.config.json beside the SDK names the device connector,
/// here the stand-in under stubs/deviceconnector; the test drives the stand-in's headset through
/// its control port.
/// </summary>
[Collection("Fenlario connector")]
public sealed class SdkOverStandInConnectorTests : IDisposable
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);
    /// <summary>
    /// Port 0 lets the OS choose a free port, which is read back from LocalEndpoint.
    /// </summary>
    private readonly TcpListener controlListener = new(IPAddress.Loopback, 0);
    private readonly IApi api;
    private readonly StreamWriter headset;
    private readonly StreamReader lights;

    public SdkOverStandInConnectorTests()
    {
        controlListener.Start();
        Environment.SetEnvironmentVariable("DEVICECONNECTOR_CONTROL_PORT", ((IPEndPoint)controlListener.LocalEndpoint).Port.ToString());
        api = Init.InitSdk(new Config("test-app-id", "talraNo tests", "tests"));
        // Blocks the constructor until the connector connects. WaitAsync turns a connector that
        // never connects into a failure after Wait.
        var control = controlListener.AcceptTcpClientAsync().WaitAsync(Wait).Result.GetStream();
        // AutoFlush sends each WriteLine to the connector at once; otherwise the commands could
        // sit in the buffer.
        headset = new StreamWriter(control) { AutoFlush = true };
        lights = new StreamReader(control);
    }

    /// <summary>
    /// Completes on the first device-list emission holding exactly one device; if none arrives
    /// within Wait, the Timeout fails the test.
    /// </summary>
    private Task<IDevice> Headset() =>
        api.DeviceList.Where(devices => devices.Count == 1).Select(devices => devices[0]).FirstAsync().Timeout(Wait).ToTask();

    [Fact]
    public async Task SdkStartsTheConfiguredConnectorAndFindsTheHeadsetByItsIdentity()
    {
        var device = await Headset();

        Assert.Equal("SN-0001", device.Id.Id);
        Assert.Equal("Stand-in Headset", device.Name);
        Assert.Equal(DeviceType.Headset, device.Type);
        Assert.True(new EasyCallControlFactory(api).SupportsEasyCallControl(device));
    }

    [Fact]
    public async Task HeadsetButtonsAnswerTheRingingCallAndMuteIt()
    {
        var mcc = await new EasyCallControlFactory(api).CreateMultiCallControl(await Headset(), new MultiInitialState(0, false, false));

        var ringing = mcc.SignalIncomingCall(15000);
        // Other light lines may come first, so SkipTo discards lines until the first that starts
        // with "led 24".
        Assert.Equal("led 24 1", await SkipTo("led 24"));
        headset.WriteLine("button 32 1");
        Assert.True(await ringing.WaitAsync(Wait));
        headset.WriteLine("button 47 1");

        // Waits for the Muted state itself rather than the current value, since the button press
        // is handled asynchronously.
        Assert.Equal(MuteState.Muted, await mcc.MuteState.FirstAsync(m => m == MuteState.Muted).Timeout(Wait));
        Assert.Equal(1, await mcc.OngoingCalls.FirstAsync());
    }

    [Fact]
    public async Task UnpluggedHeadsetLeavesTheDeviceListAndComesBackWhenPluggedIn()
    {
        await Headset();

        headset.WriteLine("detach");
        await api.DeviceList.FirstAsync(devices => devices.Count == 0).Timeout(Wait);
        headset.WriteLine("attach");

        Assert.Equal("SN-0001", (await Headset()).Id.Id);
    }

    /// <summary>
    /// Each read is bounded by Wait, so a missing light line fails the test instead of hanging it.
    /// </summary>
    private async Task<string> SkipTo(string prefix)
    {
        string line;
        do line = await lights.ReadLineAsync().WaitAsync(Wait);
        while (!line.StartsWith(prefix));
        return line;
    }

    /// <summary>
    /// The api is disposed only if it implements IDisposable; the control listener is stopped
    /// afterwards.
    /// </summary>
    public void Dispose()
    {
        (api as IDisposable)?.Dispose();
        controlListener.Stop();
    }
}
