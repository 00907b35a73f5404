/*
 * Plays ringtone actions whose type is nested in RingtonePlayerImpl.
 */
namespace _talraNo.Telephony.Ringtone
{
    public interface IRingtonePlayer
    {
        void Play(RingtonePlayerImpl.PlayerAction action);
    }
}
