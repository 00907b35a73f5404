using System;

namespace _talraNo.Platform
{
    /// <summary>
    /// Emits ids of the chosen mic and speaker.
    /// </summary>
    public interface IPlatformAudioDeviceService
    {
        IObservable<string> GetSelectedMicIdStream();
        IObservable<string> GetSelectedSpeakerIdStream();
    }
}
