/*
 * Streams the selected microphone and speaker device ids as strings.
 */
namespace _talraNo.Platform;

public interface IPlatformAudioDeviceService
{
    IObservable<string> GetSelectedMicIdStream();

    IObservable<string> GetSelectedSpeakerIdStream();
}
