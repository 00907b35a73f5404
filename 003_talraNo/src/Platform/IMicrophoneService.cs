/*
 * Microphone status as a one-off async read or an ongoing stream.
 */
namespace _talraNo.Platform;

public interface IMicrophoneService
{
    Task<MicrophoneStatus> GetStatusAsync();

    IObservable<MicrophoneStatus> GetStatusStream();
}
