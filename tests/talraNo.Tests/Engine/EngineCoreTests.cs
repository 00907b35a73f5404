using System.Collections.Concurrent;
using System.Reactive.Linq;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using Serilog.Events;
using Xunit;

namespace talraNo.Tests.Engine;

/// <summary>
/// The engine jobs through CoreImpl, VceEngineImpl, LineImpl and CoreCallImpl on stubs/vce. Each
/// test uses its own extension, as the stand-in's lines are shared by the process.
/// </summary>
public class EngineCoreTests
{
    [Fact]
    public async Task EngineStartsOnlyOnceLicenceIsAcceptedAndLineRegisters()
    {
        using var h = new EngineHarness();
        h.Core.SetEngineConfig(EngineHarness.EngineConfig);
        h.Core.SetLineConfig(EngineHarness.Account("100"));
        await Task.Delay(200);
        Assert.Equal(new CoreState(false, false), await EngineHarness.Wait(h.Core.GetStateStream()));

        h.LicenseAccepted.OnNext(true);

        Assert.Equal(new CoreState(true, true), await EngineHarness.Wait(h.Core.GetStateStream(), s => s.Registered));
        Assert.Empty(h.AssertFailures);
    }

    [Fact]
    public async Task OutgoingCallRingsConnectsAndEnds()
    {
        using var h = new EngineHarness();
        await h.Start(EngineHarness.Account("101"));
        var statuses = new ConcurrentQueue<CallStatus>();

        var call = await EngineHarness.Wait(h.Core.MakeCall(new CallInitData("200", "Bob")));
        using var _ = call.GetCallStateStream().Subscribe(s => statuses.Enqueue(s.Status));
        await EngineHarness.WaitState(call, s => s.Status == CallStatus.Active);
        var info = await EngineHarness.Wait(call.GetCallInfoStream());

        Assert.Equal(Direction.Outgoing, call.Direction);
        Assert.Equal("200", info.Number);
        Assert.NotNull(info.SipDialogId);
        // Dialing may pass before the subscription; ringing and then active are seen.
        Assert.Equal([CallStatus.Ringing, CallStatus.Active],
            statuses.Where(s => s is not (CallStatus.Initialization or CallStatus.Dialing)).Distinct());
        Assert.Contains(call, await EngineHarness.Wait(h.Core.GetCallsStream()));

        call.Disconnect();
        await EngineHarness.WaitState(call, s => s.Status == CallStatus.Disconnected);
        await EngineHarness.Wait(h.Core.GetCallsStream(), calls => calls.IsEmpty);
        Assert.Empty(h.AssertFailures);
    }

    [Fact]
    public async Task IncomingCallIsReportedAnsweredAndEnded()
    {
        using var h = new EngineHarness();
        await h.Start(EngineHarness.Account("102"));

        Assert.Equal(1, EngineHarness.vce_stub_IncomingCall("102", "300", "Carol"));
        var call = (await EngineHarness.Wait(h.Core.GetCallsStream(), calls => calls.Count == 1))[0];
        await EngineHarness.WaitState(call, s => s.Status == CallStatus.Ringing);
        var info = await EngineHarness.Wait(call.GetCallInfoStream(), i => i.Number == "300");

        Assert.Equal(Direction.Incoming, call.Direction);
        Assert.Equal("Carol", info.Name);
        call.Activate();
        await EngineHarness.WaitState(call, s => s.Status == CallStatus.Active);
        call.Disconnect();
        await EngineHarness.Wait(h.Core.GetCallsStream(), calls => calls.IsEmpty);
    }

    [Fact]
    public async Task HoldResumeMuteAndDtmfOnConnectedCall()
    {
        using var h = new EngineHarness();
        await h.Start(EngineHarness.Account("103"));
        var call = await EngineHarness.Wait(h.Core.MakeCall(new CallInitData("201", "")));
        await EngineHarness.WaitState(call, s => s.Status == CallStatus.Active);

        call.Hold();
        await EngineHarness.WaitState(call, s => s.Status == CallStatus.OnHold);
        call.ToggleHold();
        await EngineHarness.WaitState(call, s => s.Status == CallStatus.Active);
        call.ToggleMute();
        await EngineHarness.WaitState(call, s => s.IsMuted);
        call.SendDtmf('5');
        call.SendDtmf('#');
        await EngineHarness.Wait(Observable.Interval(TimeSpan.FromMilliseconds(20)), _ => h.Logged("sent '5#'"));
        call.Disconnect();
    }

    public static TheoryData<string> EndingActions => ["transfer", "attended", "voicemail"];

    [Theory]
    [MemberData(nameof(EndingActions))]
    public async Task TransfersAndDivertEndTheConnectedCall(string action)
    {
        using var h = new EngineHarness();
        await h.Start(EngineHarness.Account("104" + action));
        var call = await EngineHarness.Wait(h.Core.MakeCall(new CallInitData("202", "")));
        await EngineHarness.WaitState(call, s => s.Status == CallStatus.Active);
        var other = action == "attended" ? await EngineHarness.Wait(h.Core.MakeCall(new CallInitData("203", ""))) : null;
        if (other != null)
            await EngineHarness.WaitState(other, s => s.Status == CallStatus.Active);

        if (action == "transfer") call.Transfer("400");
        if (action == "attended") call.MergeWith(other);
        if (action == "voicemail") call.DivertToVoicemail();

        if (action != "voicemail")
            await EngineHarness.WaitState(call, s => s.IsTransferring);
        await EngineHarness.WaitState(call, s => s.Status == CallStatus.Disconnected);
        if (other != null)
            await EngineHarness.WaitState(other, s => s.Status == CallStatus.Disconnected);
        await EngineHarness.Wait(h.Core.GetCallsStream(), calls => calls.IsEmpty);
    }

    [Fact]
    public async Task WrongCredentialsAskForReprovisioningAndLeaveLineUnregistered()
    {
        using var h = new EngineHarness();
        EngineHarness.vce_stub_AddAccount("105", "right");
        var reprovision = EngineHarness.Wait(h.Core.ReprovisionStream);

        await h.Start(EngineHarness.Account("105", "wrong"), s => s.Connected);

        Assert.Equal("profile-105", await reprovision);
        Assert.False((await EngineHarness.Wait(h.Core.GetStateStream())).Registered);
    }

    [Fact]
    public async Task NoCallIsMadeOnALineThatIsNotConnected()
    {
        using var h = new EngineHarness();
        await h.Start(EngineHarness.Account("106", withRemote: false), _ => true);
        await EngineHarness.Wait(Observable.Interval(TimeSpan.FromMilliseconds(20)), _ => h.Logged("Line 106: connected=0"));
        h.SyncVce();

        var error = await Assert.ThrowsAsync<Exception>(() => EngineHarness.Wait(h.Core.MakeCall(new CallInitData("204", ""))));
        Assert.Equal("Line is not connected", error.Message);
    }

    [Fact]
    public async Task EngineLogLinesReachTheAppLogThroughVceLogSink()
    {
        using var h = new EngineHarness();
        await h.Start(EngineHarness.Account("107"));

        var line = Assert.Single(h.Log, e => e.RenderMessage().Contains("Engine initialized: sip port 5062, user agent 'talraNo-tests'"));
        Assert.Equal(LogEventLevel.Information, line.Level);
        Assert.Contains(h.Log, e => e.RenderMessage().Contains("Line 107: connected=1 registered=1"));
    }
}
