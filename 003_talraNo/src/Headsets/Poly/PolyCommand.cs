/*
 * Poly commands with explicit values 0 to 6, declared out of numeric order.
 */
namespace _talraNo.Headsets.Poly;

public enum PolyCommand
{
    Hold = 6,
    Incoming = 1,
    ActiveAndHeld = 5,
    ActiveAndIncoming = 4,
    Outgoing = 2,
    Active = 3,
    Off = 0,
}
