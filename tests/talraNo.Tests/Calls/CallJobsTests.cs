using System.Reactive.Linq;
using _talraNo.Platform;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.Data.Util;
using NSubstitute;
using talraNo.Tests.Engine;
using Xunit;

namespace talraNo.Tests.Calls;

/// <summary>
/// The call jobs through ICallManager (CallManagerImpl, CallsStorage, CallImpl) over CoreImpl on
/// stubs/vce. Each test uses its own extension: the stand-in's lines are shared by the process.
/// </summary>
public class CallJobsTests
{
    [Fact]
    public async Task MadeCallIsListedWithItsStateAndLeavesWhenItEnds()
    {
        using var h = new CallsHarness();
        await h.Engine.Start(EngineHarness.Account("110"));

        var call = await EngineHarness.Wait(h.Manager.MakeCall(new CallInitData("210", "Bob")));
        await CallsHarness.State(call, s => s.Status == CallStatus.Active);

        Assert.Same(call, Assert.Single(await h.Calls(c => c.Count == 1)));
        var all = await EngineHarness.Wait(h.Manager.AllCallInfoStream, infos => infos.Count == 1);
        Assert.Equal(("210", Direction.Outgoing, CallStatus.Active), (all[0].Info.Number, all[0].Info.Direction, all[0].State.Status));

        call.Disconnect(CommandSource.Softphone);
        await h.Calls(c => c.IsEmpty);
        await EngineHarness.Wait(h.Manager.AllCallInfoStream, infos => infos.Count == 0);
        Assert.Empty(h.Engine.AssertFailures);
    }

    [Fact]
    public async Task IncomingCallIsAnsweredAndASecondOneDeclined()
    {
        using var h = new CallsHarness();
        await h.Engine.Start(EngineHarness.Account("111"));

        EngineHarness.vce_stub_IncomingCall("111", "310", "Carol");
        var first = (await h.Calls(c => c.Count == 1))[0];
        await CallsHarness.State(first, s => s.Status == CallStatus.Ringing);
        first.Activate();
        await CallsHarness.State(first, s => s.Status == CallStatus.Active);

        EngineHarness.vce_stub_IncomingCall("111", "311", "Dan");
        var second = (await h.Calls(c => c.Count == 2)).Single(c => c != first);
        var info = await EngineHarness.Wait(second.GetResolvedCallInfoStream());
        Assert.Equal(("311", Direction.Incoming), (info.Number, info.Direction));
        await CallsHarness.State(second, s => s.Status == CallStatus.Ringing);
        second.Disconnect(CommandSource.Softphone);

        Assert.Same(first, Assert.Single(await h.Calls(c => c.Count == 1)));
        Assert.Equal(CallStatus.Active, (await EngineHarness.Wait(first.GetCallStateStream())).Status);
        first.Disconnect(CommandSource.Softphone);
        await h.Calls(c => c.IsEmpty);
    }

    [Fact]
    public async Task HoldMuteAndAttendedTransferOfTheManagersCalls()
    {
        using var h = new CallsHarness();
        await h.Engine.Start(EngineHarness.Account("112"));
        var call = await EngineHarness.Wait(h.Manager.MakeCall(new CallInitData("212", "")));
        await CallsHarness.State(call, s => s.Status == CallStatus.Active);

        call.ToggleHold();
        await CallsHarness.State(call, s => s.Status == CallStatus.OnHold);
        call.ToggleMute();
        await CallsHarness.State(call, s => s.IsMuted);
        var other = await EngineHarness.Wait(h.Manager.MakeCall(new CallInitData("213", "")));
        await CallsHarness.State(other, s => s.Status == CallStatus.Active);
        other.EnableAttendantTransferMode(call);
        other.CommitAttTransfer();

        await h.Calls(c => c.IsEmpty);
    }

    [Fact]
    public async Task SavedAudioDevicesAreHandedToTheEngineAndANewChoiceIsSaved()
    {
        using var h = new CallsHarness();
        await h.Engine.Start(EngineHarness.Account("113"));
        h.DefaultDevices.OnNext(ReadOnlyList<MediaDevice>.Create(
            new MediaDevice("spk", "Speakers", MediaDeviceDirection.Playback, MediaDeviceType.Default),
            new MediaDevice("hs-out", "Headset", MediaDeviceDirection.Playback, MediaDeviceType.Communication),
            new MediaDevice("mic", "Mic", MediaDeviceDirection.Capture, MediaDeviceType.Default)));
        h.SavedDevices.OnNext(new(MediaDeviceDescriptor.Communication, MediaDeviceDescriptor.Default));

        var state = await EngineHarness.Wait(h.Manager.MediaDevicesStream, s => s.SelectedPlaybackDevice?.Guid == "hs-out");
        Assert.Equal("mic", state.SelectedCaptureDevice.Guid);
        await EngineHarness.Wait(Observable.Interval(TimeSpan.FromMilliseconds(20)),
            _ => h.Engine.Logged("Preferred devices: capture 'mic', playback 'hs-out'"));

        h.Manager.SetPlaybackDevice(MediaDeviceType.Default.ToString());
        h.Audio.Received().SavePlaybackDevice(MediaDeviceDescriptor.Default);
    }
}
