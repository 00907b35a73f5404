/*
 * Call states with fixed values 0 to 6; UnknownState is the zero default.
 */
namespace _talraNo.Data.Panel;

public enum ActiveCallState
{
    UnknownState = 0,
    Ringing = 1,
    Dialing = 2,
    Connected = 3,
    Connecting = 4,
    Breached = 5,
    WaitingInQueue = 6
}
