using System.Runtime.InteropServices;
using Xunit;

namespace talraNo.Tests.Headsets;

/// <summary>
/// The test side of the native call_control_sdk stand-in (stubs/callcontrol): raises headset
/// events and reads back what the library was told. Its state is per process, so every test that
/// drives it runs in this collection.
/// </summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public static class NativeCallControl
{
    public const string Name = "call_control_sdk";

    [DllImport("call_control_sdk", EntryPoint = "call_control_stub_fire_event")]
    public static extern void FireEvent(CallControlSDK.SdkEvent sdkEvent);

    [DllImport("call_control_sdk", EntryPoint = "call_control_stub_headset")]
    private static extern IntPtr HeadsetPtr();

    public static string Headset => Marshal.PtrToStringUTF8(HeadsetPtr());

    [DllImport("call_control_sdk", EntryPoint = "call_control_stub_call_state")]
    public static extern CallControlSDK.CallState CallState();

    [DllImport("call_control_sdk", EntryPoint = "call_control_stub_mute_state")]
    public static extern int MuteState();
}
