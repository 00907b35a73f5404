namespace CallControlSDK;

/// <summary>
/// Values are decoded from native event codes, so order matters: Answer is 0 through ConnectFailed
/// at 11.
/// </summary>
public enum SdkEvent
{
    Answer = 0,
    Terminate,
    Reject,
    Hold,
    Resume,
    Redial,
    Flash,
    Mute,
    Unmute,
    Disconnect,
    ConnectSuccess,
    ConnectFailed,
    Invalid = 255,

    // Names the app uses for the same native codes.
    HeadsetConnected = ConnectSuccess,
    HeadsetDisconnected = Disconnect,
    HeadsetNotAvailable = ConnectFailed,
    Hang = Terminate,
    Unhold = Resume,
}

/// <summary>
/// Sent as int, Idle 0 through Held 6; do not reorder.
/// </summary>
public enum CallState
{
    Idle = 0,
    Incoming,
    Outgoing,
    Active,
    ActiveAndIncoming,
    ActiveAndHeld,
    Held,

    // Names the app uses for the same native values.
    Off = Idle,
    Hold = Held
}
