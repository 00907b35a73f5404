/*
 * Each test opens its own CallsHarness with using and drives calls through the app's ICallManager
 * and ICall commands. Instead of sleeping, it waits on streams with CallsHarness.Wait,
 * CallsHarness.State and h.Calls. The engine and PBX stubs are shared state, so the collection
 * turns off parallel runs, and CallForwardingTests joins the same collection. Every test ends by
 * disconnecting, transferring or diverting each call and waiting for the list to empty.
 */
using System.Reactive.Linq;
using _talraNo.Platform;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.Data.Util;
using NSubstitute;
using Xunit;

namespace talraNo.Tests.Calls;

/// <summary>
/// The call jobs through App's ICallManager (CallManagerImpl, CallsStorage, CallImpl) over CoreImpl on
/// stubs/vce, signed in to stubs/pbx with the EULA accepted (CallsHarness).
/// </summary>
[Collection(nameof(CallJobsTests))]
[CollectionDefinition(nameof(CallJobsTests), DisableParallelization = true)]
public class CallJobsTests
{
    [Fact]
    public async Task MadeCallIsListedWithItsStateAndLeavesWhenItEnds()
    {
        using var h = await CallsHarness.Ready();

        // MakeCall returns a stream; Wait takes the call it yields, and State then waits until
        // that call reports Active.
        var call = await CallsHarness.Wait(h.Manager.MakeCall(new CallInitData("210", "Bob")));
        await CallsHarness.State(call, s => s.Status == CallStatus.Active);

        // Assert.Single requires exactly one listed call, and Assert.Same requires it to be the
        // very instance MakeCall gave, not an equal copy.
        Assert.Same(call, Assert.Single(await h.Calls(c => c.Count == 1)));
        var all = await CallsHarness.Wait(h.Manager.AllCallInfoStream, infos => infos.Count == 1);
        // Comparing one tuple checks number, direction and status together and shows all three on
        // failure.
        Assert.Equal(("210", Direction.Outgoing, CallStatus.Active), (all[0].Info.Number, all[0].Info.Direction, all[0].State.Status));

        call.Disconnect(CommandSource.Softphone);
        // The call list and AllCallInfoStream are separate streams, so each is awaited until it is
        // empty.
        await h.Calls(c => c.IsEmpty);
        await CallsHarness.Wait(h.Manager.AllCallInfoStream, infos => infos.Count == 0);
    }

    [Fact]
    public async Task IncomingCallIsAnsweredAndASecondOneDeclined()
    {
        using var h = await CallsHarness.Ready();

        // Makes the engine stub ring the harness's extension from 310; the call then shows up in
        // the manager's list.
        CallsHarness.vce_stub_IncomingCall(h.Extension, "310", "Carol");
        var first = (await h.Calls(c => c.Count == 1))[0];
        await CallsHarness.State(first, s => s.Status == CallStatus.Ringing);
        // Answers the ringing call; State below confirms that it reaches Active.
        first.Activate();
        await CallsHarness.State(first, s => s.Status == CallStatus.Active);

        CallsHarness.vce_stub_IncomingCall(h.Extension, "311", "Dan");
        // The new call is picked as the one that is not first, so the list's order does not
        // matter.
        var second = (await h.Calls(c => c.Count == 2)).Single(c => c != first);
        // An incoming call starts without a number; the engine reports it a moment later.
        var info = await CallsHarness.Wait(second.GetResolvedCallInfoStream(), i => !string.IsNullOrEmpty(i.Number));
        Assert.Equal(("311", Direction.Incoming), (info.Number, info.Direction));
        await CallsHarness.State(second, s => s.Status == CallStatus.Ringing);
        // Disconnecting a call that is still ringing declines it.
        second.Disconnect(CommandSource.Softphone);

        // Declining the second call must leave the first one listed and still Active.
        Assert.Same(first, Assert.Single(await h.Calls(c => c.Count == 1)));
        // Without a predicate, Wait takes the first state the stream gives, here the current one.
        Assert.Equal(CallStatus.Active, (await CallsHarness.Wait(first.GetCallStateStream())).Status);
        first.Disconnect(CommandSource.Softphone);
        await h.Calls(c => c.IsEmpty);
    }

    [Fact]
    public async Task HoldMuteAndAttendedTransferOfTheManagersCalls()
    {
        using var h = await CallsHarness.Ready();
        var call = await CallsHarness.Wait(h.Manager.MakeCall(new CallInitData("212", "")));
        await CallsHarness.State(call, s => s.Status == CallStatus.Active);

        // ToggleHold on an Active call must move it to OnHold.
        call.ToggleHold();
        await CallsHarness.State(call, s => s.Status == CallStatus.OnHold);
        // Muting while held: the state must carry IsMuted as well as OnHold.
        call.ToggleMute();
        await CallsHarness.State(call, s => s.IsMuted);
        // A second call is made while the first is held, giving the transfer its two legs.
        var other = await CallsHarness.Wait(h.Manager.MakeCall(new CallInitData("213", "")));
        await CallsHarness.State(other, s => s.Status == CallStatus.Active);
        // The new call enters attendant transfer mode toward the held call, and committing joins
        // the two parties. Both calls must then leave the list.
        other.EnableAttendantTransferMode(call);
        other.CommitAttTransfer();

        await h.Calls(c => c.IsEmpty);
    }

    /// <summary>DTMF and a blind transfer of the manager's call reach the engine; a ringing call diverted to voicemail leaves.</summary>
    [Fact]
    public async Task DtmfBlindTransferAndDivertToVoicemail()
    {
        using var h = await CallsHarness.Ready();
        var call = await CallsHarness.Wait(h.Manager.MakeCall(new CallInitData("214", "")));
        await CallsHarness.State(call, s => s.Status == CallStatus.Active);

        call.SendDtmf('5');
        call.SendDtmf('#');
        // Each digit is sent on its own, yet the engine's log shows them together, so Logged waits
        // for the joined text.
        await h.Logged("sent '5#'");
        // Blind transfer: the call must leave the list without Disconnect being called.
        call.Transfer("215");
        await h.Logged("transfer to 215");
        await h.Calls(c => c.IsEmpty);

        CallsHarness.vce_stub_IncomingCall(h.Extension, "314", "Eve");
        var incoming = (await h.Calls(c => c.Count == 1))[0];
        await CallsHarness.State(incoming, s => s.Status == CallStatus.Ringing);
        // Diverting a ringing call to voicemail must also remove it from the list.
        incoming.DivertToVoicemail();
        await h.Calls(c => c.IsEmpty);
    }

    [Fact]
    public async Task SavedAudioDevicesAreHandedToTheEngineAndANewChoiceIsSaved()
    {
        using var h = await CallsHarness.Ready();
        // Two playback devices, one of each type, plus one capture device, so each saved type
        // matches exactly one device.
        h.DefaultDevices.OnNext(ReadOnlyList<MediaDevice>.Create(
            new MediaDevice("spk", "Speakers", MediaDeviceDirection.Playback, MediaDeviceType.Default),
            new MediaDevice("hs-out", "Headset", MediaDeviceDirection.Playback, MediaDeviceType.Communication),
            new MediaDevice("mic", "Mic", MediaDeviceDirection.Capture, MediaDeviceType.Default)));
        // Saved choice: Communication for playback and Default for capture. By type, these resolve
        // to hs-out and mic.
        h.SavedDevices.OnNext(new(MediaDeviceDescriptor.Communication, MediaDeviceDescriptor.Default));

        // Waits for the playback selection to resolve, because the device list and the saved
        // choice arrive on separate streams.
        var state = await CallsHarness.Wait(h.Manager.MediaDevicesStream, s => s.SelectedPlaybackDevice?.Guid == "hs-out");
        Assert.Equal("mic", state.SelectedCaptureDevice.Guid);
        await h.Logged("Preferred devices: capture 'mic', playback 'hs-out'");

        // The device is named by its type's string, here "Default". The choice must be saved as
        // MediaDeviceDescriptor.Default through the audio substitute.
        h.Manager.SetPlaybackDevice(MediaDeviceType.Default.ToString());
        h.Audio.Received().SavePlaybackDevice(MediaDeviceDescriptor.Default);
    }

    [Fact]
    public void SpeakerChosenInTheSettingsIsSaved()
    {
        // Created without Ready: this test needs only the container, the device list and the audio
        // substitute.
        using var h = new CallsHarness();
        h.DefaultDevices.OnNext(ReadOnlyList<MediaDevice>.Create(
            new MediaDevice("spk", "Speakers", MediaDeviceDirection.Playback, MediaDeviceType.Default),
            new MediaDevice("hs-out", "Headset", MediaDeviceDirection.Playback, MediaDeviceType.Communication)));
        // The view model lives on a main thread of its own, as on the dispatcher: the test runner's
        // main scheduler runs inline, which the view model's delayed binding does not expect.
        var ui = new System.Reactive.Concurrency.EventLoopScheduler();
        h.Get<ISchedulerProvider>().Main.Returns(ui);
        // The view model is built on the ui loop, and Wait blocks until it exists; using disposes
        // it at the end.
        using var vm = Observable.Start(() => h.Get<_talraNo.Data.Settings.UI.SpeakerSelectorVm>(), ui).Wait();
        var selector = vm.DynamicSelector;
        // SpinUntil gives false on timeout rather than throwing, so a missing selection shows up
        // as a failing assert below.
        SpinWait.SpinUntil(() => selector.SelectedItem != null, Network.SignInTests.Wait);
        Assert.Equal(["Speakers", "Headset"], selector.ItemSource.Select(i => i.Name));
        // With no saved choice pushed, the Default-type device is selected.
        Assert.Equal("Speakers", selector.SelectedItem.Name);

        // The choice is made on the ui loop, as the dispatcher would make it.
        Observable.Start(() => selector.SelectedItem = selector.ItemSource.Single(i => i.Name == "Headset"), ui).Wait();

        // Waits until a save has been seen. Received(1) then also fails if the view model saved
        // more than once.
        SpinWait.SpinUntil(() => h.Audio.ReceivedCalls().Any(c => c.GetMethodInfo().Name == "SavePlaybackDevice"), Network.SignInTests.Wait);
        h.Audio.Received(1).SavePlaybackDevice(Arg.Is<MediaDeviceDescriptor>(d => d.Type == MediaDeviceType.Communication));
    }
}
