/*
 * Runs PolyManager inside the app's container with real calls. Only the HID device list is
 * substituted, returning one telephony headset with serial SN-POLY. Each test enables the manager
 * and selects that serial. It waits for the manager's state and, separately, for the native
 * library to report the headset. Native events stand in for button presses, and the test checks
 * both the app call's status and the native call and mute state. Both tests disable the manager at
 * the end.
 */
using System.Reactive.Linq;
using _talraNo.Data.Dialer;
using _talraNo.Headsets.Poly;
using _talraNo.Platform;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using CallControlSDK;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using talraNo.Tests.Calls;
using Xunit;
using NativeCallState = CallControlSDK.CallState;

namespace talraNo.Tests.Headsets;

/// <summary>
/// PolyManager as App's container makes it (PolyFactory, PolyHeadsetApi over 007 and the native stand-in
/// stubs/callcontrol, PolyDevicesServiceImpl, the app's call manager and dialer), signed in with real calls on
/// stubs/vce (CallsHarness). Doubled: the Windows HID device list PolyDevicesServiceImpl reads (WinRT
/// DeviceInformation and hid.dll).
/// </summary>
[Collection(NativeCallControl.Name)]
public sealed class PolyTests
{
    /// <summary>
    /// The native state has no stream, so it is polled every 20 ms. StartWith(0) makes the first
    /// check immediate.
    /// </summary>
    private static Task Until(Func<bool> check) =>
        CallsHarness.Wait(Observable.Interval(TimeSpan.FromMilliseconds(20)).StartWith(0), _ => check());

    [Fact]
    public async Task HeadsetConnectsBySerialAndItsButtonsWorkTheAppsCall()
    {
        var hid = Substitute.For<IHidDevicesService>();
        // Any first argument matches, but only the TelephonyHeadset query is answered with the
        // single device.
        hid.GetHidDevicesAsync(Arg.Any<int>(), HidDeviceType.TelephonyHeadset).Returns([new HidDeviceInfo("hid-1", 1151, "Poly stand-in", "SN-POLY")]);
        using var h = await CallsHarness.Ready(s => s.AddSingleton(hid));
        var dialer = h.Get<IDialerModel>();
        // The number the headset's redial dials: the app's last dialed one.
        await CallsHarness.Wait(dialer.CanMakeCallsStream, can => can);
        dialer.MakeCall("220");
        var earlier = Assert.Single(await h.Calls(c => c.Count == 1));
        await CallsHarness.State(earlier, s => s.Status == CallStatus.Active);
        earlier.Disconnect(CommandSource.Softphone);
        await h.Calls(c => c.IsEmpty);

        var manager = h.Get<PolyManager>();
        manager.SetEnabled(true);
        manager.SelectDevice("SN-POLY");
        // Up to 10 s for the manager to report SN-POLY as its active device; the native connection
        // is awaited separately on the next line.
        await manager.StateStream.FirstAsync(s => s.ActiveDevice?.Id == "SN-POLY").Timeout(TimeSpan.FromSeconds(10));
        await Until(() => NativeCallControl.Headset == "SN-POLY");

        CallsHarness.vce_stub_IncomingCall(h.Extension, "100", "Ann");
        var call = Assert.Single(await h.Calls(c => c.Count == 1));
        // The native side must show Incoming before the Answer event is fired, so the event
        // applies to the ringing call.
        await Until(() => NativeCallControl.CallState() == NativeCallState.Incoming);
        NativeCallControl.FireEvent(SdkEvent.Answer);
        await CallsHarness.State(call, s => s.Status == CallStatus.Active);
        await Until(() => NativeCallControl.CallState() == NativeCallState.Active);

        NativeCallControl.FireEvent(SdkEvent.Hold);
        await CallsHarness.State(call, s => s.Status == CallStatus.OnHold);
        NativeCallControl.FireEvent(SdkEvent.Unhold);
        await CallsHarness.State(call, s => s.Status == CallStatus.Active);
        // The only call, active: Flash holds it.
        NativeCallControl.FireEvent(SdkEvent.Flash);
        await CallsHarness.State(call, s => s.Status == CallStatus.OnHold);
        NativeCallControl.FireEvent(SdkEvent.Mute);
        await Until(() => NativeCallControl.MuteState() == 1);
        NativeCallControl.FireEvent(SdkEvent.Unmute);
        await Until(() => NativeCallControl.MuteState() == 0);
        NativeCallControl.FireEvent(SdkEvent.Hang);
        // Hang ends the call, and its drop source records the headset, not the softphone.
        Assert.Equal(CommandSource.Headset, await CallsHarness.Wait(call.DropSourceStream));
        await h.Calls(c => c.IsEmpty);

        NativeCallControl.FireEvent(SdkEvent.Redial);
        var redialed = Assert.Single(await h.Calls(c => c.Count == 1));
        // The redialed call resolves to 220, the number dialed at the start of the test.
        Assert.Equal("220", (await CallsHarness.Wait(redialed.GetResolvedCallInfoStream(), i => !string.IsNullOrEmpty(i.Number))).Number);
        // Reject is fired only once the dialer has selected the redialed call.
        await CallsHarness.Wait(dialer.SelectedCallStream, selected => selected == redialed);
        NativeCallControl.FireEvent(SdkEvent.Reject);
        Assert.Equal(CommandSource.Headset, await CallsHarness.Wait(redialed.DropSourceStream));
        manager.SetEnabled(false);
    }

    [Fact]
    public async Task FlashResumesTheCallTheUserPutOnHold()
    {
        var hid = Substitute.For<IHidDevicesService>();
        hid.GetHidDevicesAsync(Arg.Any<int>(), HidDeviceType.TelephonyHeadset).Returns([new HidDeviceInfo("hid-1", 1151, "Poly stand-in", "SN-POLY")]);
        using var h = await CallsHarness.Ready(s => s.AddSingleton(hid));
        var manager = h.Get<PolyManager>();
        manager.SetEnabled(true);
        manager.SelectDevice("SN-POLY");
        await manager.StateStream.FirstAsync(s => s.ActiveDevice?.Id == "SN-POLY").Timeout(TimeSpan.FromSeconds(10));
        CallsHarness.vce_stub_IncomingCall(h.Extension, "100", "Ann");
        var call = Assert.Single(await h.Calls(c => c.Count == 1));
        h.Get<IDialerModel>().AnswerCall(call.Id);
        await CallsHarness.State(call, s => s.Status == CallStatus.Active);

        call.Hold();
        await Until(() => NativeCallControl.CallState() == NativeCallState.Held);
        NativeCallControl.FireEvent(SdkEvent.Flash);
        await CallsHarness.State(call, s => s.Status == CallStatus.Active);
        manager.SetEnabled(false);
    }
}
