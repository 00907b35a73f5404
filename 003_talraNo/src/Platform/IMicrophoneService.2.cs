/*
 * Declares microphone status as an async query or a stream; NotAvailable is first and so the
 * default status.
 */
using System.Threading.Tasks;

namespace _talraNo.Platform;

public enum MicrophoneStatus
{
    NotAvailable,
    NotPermitted,
    Available
}

public interface IMicrophoneService
{
    //Signals whether microphone is available
    Task<MicrophoneStatus> GetStatusAsync();

    IObservable<MicrophoneStatus> GetStatusStream();
}
