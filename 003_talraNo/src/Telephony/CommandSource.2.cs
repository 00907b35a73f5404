namespace _talraNo.Telephony;

/// <summary>
/// Passed to ICall.Disconnect, and the same type is emitted on DropSourceStream.
/// </summary>
public enum CommandSource
{
    Softphone,
    Headset,
}
