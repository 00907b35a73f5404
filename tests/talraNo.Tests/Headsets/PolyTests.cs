using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using _talraNo.Data.Dialer;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Headsets.Poly;
using _talraNo.Platform;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using CallControlSDK;
using NSubstitute;
using Xunit;
using static talraNo.Tests.Headsets.AppDoubles;
using NativeCallState = CallControlSDK.CallState;

namespace talraNo.Tests.Headsets;

/// <summary>
/// PolyManager with PolyFactory and PolyHeadsetApi over 007 and the native stand-in
/// (stubs/callcontrol); the device list is a double (PolyDevicesServiceImpl is internal and reads
/// the Windows HID service).
/// </summary>
[Collection(NativeCallControl.Name)]
public sealed class PolyTests
{
    [Fact]
    public async Task HeadsetConnectsBySerialAndItsButtonsWorkTheAppsCall()
    {
        var app = new AppDoubles();
        var devices = Substitute.For<IPolyDevicesService>();
        devices.GetPolyHeadsetsStream(Arg.Any<System.Reactive.Concurrency.IScheduler>()).Returns(Observable.Return(
            OperationResult<ReadOnlyList<PolyDevice>>.Success(new[] { new PolyDevice("SN-POLY", "Poly stand-in") }.ToReadOnlyList())));
        var dialer = Substitute.For<IDialerModel>();
        var selected = app.Selector.SelectedCallStream;
        dialer.SelectedCallStream.Returns(selected);
        var api = new PolyHeadsetApi(app.Asserts, app.Logger, app.Schedulers);
        var manager = new PolyManager(app.Logger, app.Schedulers, app.Asserts, devices,
            new PolyFactory(app.CallManager, dialer, app.Logger, app.Asserts, api, app.Schedulers));

        manager.SetEnabled(true);
        manager.SelectDevice("SN-POLY");
        await manager.StateStream.FirstAsync(s => s.ActiveDevice?.Id == "SN-POLY").Timeout(TimeSpan.FromSeconds(10));
        Assert.Equal("SN-POLY", NativeCallControl.Headset);

        var (call, state) = app.AddCall("p1", CallStatus.Ringing);
        Eventually(() => Assert.Equal(NativeCallState.Incoming, NativeCallControl.CallState()));
        NativeCallControl.FireEvent(SdkEvent.Answer);
        Eventually(() => dialer.Received().AnswerCall("p1"));
        state.OnNext(state.Value with { Status = CallStatus.Active });
        Eventually(() => Assert.Equal(NativeCallState.Active, NativeCallControl.CallState()));

        NativeCallControl.FireEvent(SdkEvent.Hold);
        Eventually(() => call.Received().Hold());
        NativeCallControl.FireEvent(SdkEvent.Unhold);
        Eventually(() => call.Received().Activate());
        app.CallManager.AllCallInfoStream.Returns(Observable.Return(new ReadOnlyList<AllCallInfo>(
            ImmutableList.Create(new AllCallInfo(call, new CallInfo(Direction.Incoming, "100", false), state.Value)))));
        NativeCallControl.FireEvent(SdkEvent.Flash);
        Eventually(() => call.Received(2).Hold());
        NativeCallControl.FireEvent(SdkEvent.Mute);
        Eventually(() => Assert.Equal(1, NativeCallControl.MuteState()));
        NativeCallControl.FireEvent(SdkEvent.Unmute);
        Eventually(() => Assert.Equal(0, NativeCallControl.MuteState()));
        NativeCallControl.FireEvent(SdkEvent.Redial);
        Eventually(() => dialer.Received().Redial());
        NativeCallControl.FireEvent(SdkEvent.Hang);
        Eventually(() => call.Received(1).Disconnect(CommandSource.Headset));
        NativeCallControl.FireEvent(SdkEvent.Reject);
        Eventually(() => call.Received(2).Disconnect(CommandSource.Headset));
        manager.SetEnabled(false);
    }
}
