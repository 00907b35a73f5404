using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using _talraNo.Headsets.Fenlario;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using talraNo.Tests.Calls;
using Xunit;

namespace talraNo.Tests.Headsets;

/// <summary>
/// FenlarioService as App's container makes it, with the app's call manager, call selector, profiles and settings,
/// signed in with a real call on stubs/vce (CallsHarness); the SDK runs over the device-connector stand-in that the
/// tests' fenlario.config.json names. The test presses the stand-in headset's buttons ("button usage value") and
/// reads its lights ("led usage value"). Nothing of the app is doubled beside CallsHarness's Windows parts.
/// </summary>
[Collection("Fenlario connector")]
public sealed class FenlarioTests : IDisposable
{
    /// <summary>
    /// One timeout is used for every read and every wait on the service's state.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);
    /// <summary>
    /// Port 0 lets the system choose a free port, so parallel runs do not collide.
    /// </summary>
    private readonly TcpListener _control = new(IPAddress.Loopback, 0);
    private CallsHarness _app;
    private FenlarioService _service;
    private StreamWriter _headset;
    private StreamReader _lights;

    public FenlarioTests()
    {
        _control.Start();
        // The port is set before the service is enabled, so the connector connects to this
        // listener.
        Environment.SetEnvironmentVariable("DEVICECONNECTOR_CONTROL_PORT", ((IPEndPoint)_control.LocalEndpoint).Port.ToString());
    }

    /// <summary>Signed in, the stand-in headset selected, and a call from 100 ringing.</summary>
    private async Task<ICall> RingingCallAsync()
    {
        _app = await CallsHarness.Ready();
        _service = _app.Get<FenlarioService>();
        _service.SetEnabled(true);
        // The connector connects only after SetEnabled(true). That single stream carries both the
        // presses written by the test and the lights read back.
        var stream = (await _control.AcceptTcpClientAsync().WaitAsync(Wait)).GetStream();
        // AutoFlush sends each press at once. Without it, a press could stay buffered while the
        // test waits for the call to react.
        _headset = new StreamWriter(stream) { AutoFlush = true };
        _lights = new StreamReader(stream);
        var found = await _service.StateStream.FirstAsync(s => s.Devices.Count == 1).Timeout(Wait);
        Assert.Equal("Stand-in Headset", found.Devices[0].Name);
        _service.SelectDevice(found.Devices[0].Id);
        await _service.StateStream.FirstAsync(s => s.ActiveDevice != null).Timeout(Wait);

        CallsHarness.vce_stub_IncomingCall(_app.Extension, "100", "Ann");
        var call = Assert.Single(await _app.Calls(c => c.Count == 1));
        await CallsHarness.State(call, s => s.Status == CallStatus.Ringing);
        return call;
    }

    /// <summary>
    /// Every line before the first one with the prefix is consumed. A later SkipTo therefore sees
    /// only lights reported after this one.
    /// </summary>
    private async Task<string> SkipTo(string prefix)
    {
        string line;
        do line = await _lights.ReadLineAsync().WaitAsync(Wait);
        while (!line.StartsWith(prefix));
        return line;
    }

    [Fact]
    public async Task IncomingCallRingsAndTheHeadsetAnswersHoldsMutesAndEndsIt()
    {
        var call = await RingingCallAsync();
        // The first "led 24" line after ringing must report 1.
        Assert.Equal("led 24 1", await SkipTo("led 24"));
        // Pressing button 32 answers the ringing call.
        _headset.WriteLine("button 32 1");
        await CallsHarness.State(call, s => s.Status == CallStatus.Active);

        // Button 33 toggles hold: the first press holds the call and the second resumes it.
        _headset.WriteLine("button 33 1");
        await CallsHarness.State(call, s => s.Status == CallStatus.OnHold);
        _headset.WriteLine("button 33 1");
        await CallsHarness.State(call, s => s.Status == CallStatus.Active);
        _headset.WriteLine("button 47 1");
        Assert.Equal("led 9 1", await SkipTo("led 9 1"));
        await CallsHarness.State(call, s => s.IsMuted);

        // Unmuting in the app is reflected on the headset as "led 9 0".
        call.ToggleMute();
        Assert.Equal("led 9 0", await SkipTo("led 9 0"));
        // Releasing button 32 ends the call, and the call records the headset as the source of the
        // drop.
        _headset.WriteLine("button 32 0");
        Assert.Equal(CommandSource.Headset, await CallsHarness.Wait(call.DropSourceStream));
        await _app.Calls(c => c.IsEmpty);
    }

    [Fact]
    public async Task MutingTheAnsweredCallInTheAppMutesTheHeadset()
    {
        var call = await RingingCallAsync();
        Assert.Equal("led 24 1", await SkipTo("led 24"));
        _headset.WriteLine("button 32 1");
        await CallsHarness.State(call, s => s.Status == CallStatus.Active);

        call.ToggleMute();
        Assert.Equal("led 9 1", await SkipTo("led 9 1"));
    }

    [Fact]
    public async Task HeadsetRejectsTheRingingCallAndUnplugReplugFollows()
    {
        var call = await RingingCallAsync();
        Assert.Equal("led 24 1", await SkipTo("led 24"));
        // While the call rings, button 151 drops it.
        _headset.WriteLine("button 151 1");
        await CallsHarness.Wait(call.DropSourceStream);
        await _app.Calls(c => c.IsEmpty);

        // Detaching and attaching the device empties and then refills the service's device list.
        _headset.WriteLine("detach");
        await _service.StateStream.FirstAsync(s => s.Devices.Count == 0).Timeout(Wait);
        _headset.WriteLine("attach");
        await _service.StateStream.FirstAsync(s => s.Devices.Count == 1).Timeout(Wait);
    }

    public void Dispose()
    {
        // The null-conditional calls cover a test that failed before RingingCallAsync assigned
        // these fields.
        _service?.SetEnabled(false);
        _app?.Dispose();
        _control.Stop();
    }
}
