/*
 * Tells whether a call came in or was placed outward.
 */
namespace _talraNo.Telephony.Core;

public enum Direction
{
    Incoming,
    Outgoing
}
