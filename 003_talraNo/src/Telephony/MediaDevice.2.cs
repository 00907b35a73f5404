/*
 * Enums for media device direction and type, and a signal level scale that runs from None up to
 * Good.
 */
using _talraNo.Telephony.Core;

namespace _talraNo.Telephony;

public enum MediaDeviceDirection
{
    Capture = 0,
    Playback
}

public enum MediaDeviceType
{
    Normal = 0,
    Default,
    Communication
}

public enum SignalLevel
{
    None = 0,
    Poor,
    Average,
    Good
}
