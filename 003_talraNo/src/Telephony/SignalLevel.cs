/*
 * Signal levels declared in rising order, from None up to Good.
 */
namespace _talraNo.Telephony
{
    public enum SignalLevel
    {
        None,
        Poor,
        Average,
        Good,
    }
}
