using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Threading.Tasks;
using _talraNo.Data.Dialer;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Headsets.Fenlario;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using NSubstitute;
using Xunit;
using static talraNo.Tests.Headsets.AppDoubles;

namespace talraNo.Tests.Headsets;

/// <summary>
/// FenlarioService as App.xaml.cs registers it, the SDK over the
/// device-connector stand-in that the tests' fenlario.config.json names; the test presses the
/// stand-in headset's buttons ("button usage value") and reads its lights ("led usage value").
/// The profile registry and settings are doubles: only the headset's redial reads them.
/// </summary>
[Collection("Fenlario connector")]
public sealed class FenlarioTests : IDisposable
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);
    private readonly TcpListener _control = new(IPAddress.Loopback, 0);
    private readonly AppDoubles _app = new();
    private readonly FenlarioService _service;
    private StreamWriter _headset;
    private StreamReader _lights;

    public FenlarioTests()
    {
        _control.Start();
        Environment.SetEnvironmentVariable("DEVICECONNECTOR_CONTROL_PORT", ((IPEndPoint)_control.LocalEndpoint).Port.ToString());
        _service = new FenlarioService(_app.Logger, _app.CallManager, _app.Selector,
            Substitute.For<IProfileRegistry>(), Substitute.For<IProfileSettingsService>(), _app.Schedulers, _app.Asserts);
    }

    private async Task StartAsync()
    {
        _service.SetEnabled(true);
        var stream = (await _control.AcceptTcpClientAsync().WaitAsync(Wait)).GetStream();
        _headset = new StreamWriter(stream) { AutoFlush = true };
        _lights = new StreamReader(stream);
        var found = await _service.StateStream.FirstAsync(s => s.Devices.Count == 1).Timeout(Wait);
        Assert.Equal("Stand-in Headset", found.Devices[0].Name);
        _service.SelectDevice(found.Devices[0].Id);
        await _service.StateStream.FirstAsync(s => s.ActiveDevice != null).Timeout(Wait);
    }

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
        await StartAsync();
        var (call, state) = _app.AddCall("c1", CallStatus.Ringing);
        Assert.Equal("led 24 1", await SkipTo("led 24"));
        _headset.WriteLine("button 32 1");
        Eventually(() => call.Received().Activate());
        state.OnNext(state.Value with { Status = CallStatus.Active });

        _headset.WriteLine("button 33 1");
        Eventually(() => call.Received().Hold());
        state.OnNext(state.Value with { Status = CallStatus.OnHold });
        _headset.WriteLine("button 33 1");
        Eventually(() => call.Received().Activate());
        state.OnNext(state.Value with { Status = CallStatus.Active });
        _headset.WriteLine("button 47 1");
        Assert.Equal("led 9 1", await SkipTo("led 9 1"));
        Eventually(() => Assert.True(state.Value.IsMuted));

        call.ClearReceivedCalls();
        call.ToggleMute();
        Assert.Equal("led 9 0", await SkipTo("led 9 0"));
        _headset.WriteLine("button 32 0");
        Eventually(() => call.Received().Disconnect(CommandSource.Headset));
    }

    [Fact]
    public async Task HeadsetRejectsTheRingingCallAndUnplugReplugFollows()
    {
        await StartAsync();
        var (call, _) = _app.AddCall("c1", CallStatus.Ringing);
        Assert.Equal("led 24 1", await SkipTo("led 24"));
        _headset.WriteLine("button 151 1");
        Eventually(() => call.Received().Disconnect(Arg.Any<CommandSource>()));

        _headset.WriteLine("detach");
        await _service.StateStream.FirstAsync(s => s.Devices.Count == 0).Timeout(Wait);
        _headset.WriteLine("attach");
        await _service.StateStream.FirstAsync(s => s.Devices.Count == 1).Timeout(Wait);
    }

    public void Dispose()
    {
        _service.SetEnabled(false);
        _control.Stop();
    }
}
