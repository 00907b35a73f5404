/*
 * Whether a core call was received or placed.
 */
using _talraNo.Platform;

namespace _talraNo.Telephony.Core
{
    public enum Direction
    {
        Incoming,
        Outgoing,
    }
}
