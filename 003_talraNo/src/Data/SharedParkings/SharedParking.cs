/*
 * Immutable record holding a shared parking's identity, number and waiting calls.
 */
using _talraNo.Data.Util;
using _talraNo.Telephony;


namespace _talraNo.Data.SharedParkings;

public record SharedParking(int Id, string Name, string Number, ReadOnlyList<LocConnection> WaitingCalls)
{

}
