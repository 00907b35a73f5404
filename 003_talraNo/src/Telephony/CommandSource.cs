/*
 * Where a call command came from: the softphone or a headset.
 */
namespace _talraNo.Telephony
{
    public enum CommandSource
    {
        Softphone,
        Headset,
    }
}
