/*
 * How BargeIn joins an existing call: fully, by listening, or by whispering.
 */
namespace _talraNo.Telephony
{
    public enum BargeInMode
    {
        BargeIn,
        Listen,
        Whisper,
    }
}
