/*
 * Holds the number, name and optional attached data for an outgoing call.
 */
using _talraNo.Telephony.Core;

namespace _talraNo.Telephony.Core;

public record CallInitData(string Number, string Name, ICallAttachedData? AttachedData = null)
{
    public static readonly CallInitData Default = new("", "", null);
}
