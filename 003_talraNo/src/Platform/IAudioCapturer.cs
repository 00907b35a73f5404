/*
 * Starts and stops audio capture, with a stream of capturer state.
 */
using System.Reactive;

namespace _talraNo.Platform;

public interface IAudioCapturer
{
    IObservable<IAudioCapturerState> CapturerStatus { get; }

    void Start();

    void Stop();
}
