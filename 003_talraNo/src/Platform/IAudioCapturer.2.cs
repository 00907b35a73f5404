using System;

namespace _talraNo.Platform
{
    /// <summary>
    /// Stop ends what Start began.
    /// </summary>
    public interface IAudioCapturer
    {
        IObservable<IAudioCapturerState> CapturerStatus { get; }

        void Start();
        void Stop();
    }
}
