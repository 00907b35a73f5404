using _talraNo.Data.Util;
using _talraNo.Telephony;

namespace _talraNo.Data.SharedParkings;

/// <summary>
/// A parking slot with its calls that are waiting to be picked up.
/// </summary>
public record SharedParking(int Id, string Name, string Number, ReadOnlyList<LocConnection> WaitingCalls);
