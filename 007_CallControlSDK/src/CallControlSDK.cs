using System;
using System.Runtime.InteropServices;

namespace CallControlSDK;

//------------
// Delegate prototypes 

public delegate void EventHandlerDelegate(SdkEvent sdkEvent);

//------------

public static partial class CallControl
{
    /// <summary>
    /// Name without extension, so the runtime adds the platform suffix (.dll, .so, .dylib) and
    /// prefix while probing for the native library.
    /// </summary>
    private const string LIB_NAME = "call_control_sdk";

    //------------

    /// <summary>
    /// Connects to a headset, given its serial number
    /// </summary>
    /// <param name="serialNumber">string</param>
    /// <returns>bool</returns>
    public static bool ConnectHeadset(string serialNumber) // Uses wrapper around PINVOKE
    {
        // Only a native return of exactly 1 counts as success; 0 or any other byte value yields
        // false.
        return connect_headset(serialNumber) == 1;
    }

    /// <summary>
    /// The serial number is passed as a null-terminated UTF-8 buffer that only lives for the
    /// duration of the call.
    /// </summary>
    [LibraryImport(LIB_NAME, StringMarshalling = StringMarshalling.Utf8)]
    private static partial byte connect_headset(string serialNumber);

    //------------

    /// <summary>
    /// Disconnects from a headset
    /// </summary>
    /// <returns>bool</returns>
    public static bool DisconnectHeadset() // Uses DllImport directly - needed for some reason !
    {
        return disconnect_headset() == 1;
    }

    [DllImport(LIB_NAME, ExactSpelling = true)]
    private static extern byte disconnect_headset();

    //------------

    /// <summary>
    /// Registers an event handler delegate for connect/disconnect events
    /// </summary>
    /// <param name="eventHandler">Event handler delegate to be called</param>
    /// <returns>Success/fail</returns>
    public static bool RegisterEventHandler(EventHandlerDelegate eventHandler)
    {
        // The caller must keep the delegate referenced for as long as native code may invoke it,
        // since the native side holds only a function pointer.
        return register_event_handler(eventHandler) == 1;
    }

    [LibraryImport(LIB_NAME, StringMarshalling = StringMarshalling.Utf8)]
    private static partial byte register_event_handler(EventHandlerDelegate eventHandler);

    //------------

    /// <summary>
    /// Sets the call state
    /// </summary>
    /// <param name="callState">Call state</param>
    /// <returns>Success/fail</returns>
    public static bool SetCallState(CallState callState) // Uses DllImport directly
    {
        // The enum crosses as its underlying int, so CallState numbering must match the native
        // values.
        return set_call_state(callState) == 1;
    }

    [DllImport(LIB_NAME, ExactSpelling = true)]
    private static extern byte set_call_state(CallState callState);

    //------------

    /// <summary>
    /// Sets the mute state
    /// </summary>
    /// <param name="muteState">Bool full</param>
    /// <returns>Success/fail</returns>
    public static bool SetMuteState(bool muteState) // Uses wrapper around PINVOKE
    {
        return set_mute_state(muteState) == 1;
    }

    /// <summary>
    /// Marshalled as a 4-byte int: true becomes 1, false becomes 0.
    /// </summary>
    [LibraryImport(LIB_NAME, StringMarshalling = StringMarshalling.Utf8)]
    private static partial byte set_mute_state([MarshalAs(UnmanagedType.Bool)] bool muteState);
}
