/*
 * Whether a media device captures or plays back.
 */
using System.Collections.Immutable;
using DynamicData;
using _talraNo.Data.Util;
using _talraNo.Data.Dialer;
using _talraNo.Data;
using _talraNo.Telephony;
using _talraNo.Platform;

namespace _talraNo.Telephony
{
    public enum MediaDeviceDirection
    {
        Capture,
        Playback
    }
}
