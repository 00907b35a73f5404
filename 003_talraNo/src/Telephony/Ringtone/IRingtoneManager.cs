using _talraNo.Activation;

namespace _talraNo.Telephony.Ringtone;

/// <summary>
/// Rings for incoming calls: RingtoneManagerImpl picks the tone from the calls' states and the mute
/// setting. It holds no members of its own; App registers the singleton among the IStartupActions
/// so it is created, and starts ringing, at startup.
/// </summary>
public interface IRingtoneManager : IStartupActions;
