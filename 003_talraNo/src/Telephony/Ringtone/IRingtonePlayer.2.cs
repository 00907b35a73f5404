namespace _talraNo.Telephony.Ringtone;

public interface IRingtonePlayer
{
    /// <summary>
    /// The action type is nested in RingtonePlayerImpl, tying this interface to it.
    /// </summary>
    void Play(RingtonePlayerImpl.PlayerAction action);
}
