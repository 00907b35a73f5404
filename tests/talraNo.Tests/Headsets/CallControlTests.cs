/*
 * Calls the CallControl wrapper and checks, through NativeCallControl's view of the native
 * library, that connecting, call state and mute arrive there. Events fired natively reach the
 * registered handler, and setting state after disconnecting fails.
 */
using CallControlSDK;
using Xunit;

namespace talraNo.Tests.Headsets;

[Collection(NativeCallControl.Name)]
public class CallControlTests
{
    [Fact]
    public void ConnectSetStateAndHeadsetEventsCrossTheNativeLibrary()
    {
        var events = new List<SdkEvent>();
        // The delegate passed to native code is kept in a local and held by GC.KeepAlive until the
        // end, so it cannot be collected while native code may still call it.
        EventHandlerDelegate handler = events.Add;
        Assert.True(CallControl.RegisterEventHandler(handler));

        Assert.True(CallControl.ConnectHeadset("SN-4711"));
        Assert.Equal("SN-4711", NativeCallControl.Headset);

        Assert.True(CallControl.SetCallState(CallState.Hold));
        Assert.True(CallControl.SetMuteState(true));
        Assert.Equal(CallState.Held, NativeCallControl.CallState());
        Assert.Equal(1, NativeCallControl.MuteState());

        NativeCallControl.FireEvent(SdkEvent.Hang);
        Assert.True(CallControl.DisconnectHeadset());
        Assert.False(CallControl.SetCallState(CallState.Active));

        Assert.Equal([SdkEvent.HeadsetConnected, SdkEvent.Terminate, SdkEvent.Disconnect], events);
        GC.KeepAlive(handler);
    }
}
