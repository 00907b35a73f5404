/*
 * Builds derived per-call streams: each method takes source streams, such as call state, the local
 * connection or core info, and returns a new stream scoped by profile GUID.
 */
using System.Reactive;
using _talraNo.Data.Util;
using _talraNo.Telephony.Core;

namespace _talraNo.Telephony;

public interface ICallInfoService
{
    IObservable<CallInfo> CreateCallInfoStream(string profileGuid, IObservable<LocConnection> lcStream,
        IObservable<CoreCallInfo> coreInfoStream, Serilog.ILogger logger);

    /// <summary>
    /// The only input is the call state stream; no profile or logger is needed.
    /// </summary>
    IObservable<DateTime?> CreateActivationTimeStream(IObservable<CallState> callStateStream);

    /// <summary>
    /// Results come wrapped in Result&lt;string&gt;, so a failure can travel as a value.
    /// </summary>
    IObservable<Result<string>> CreateConferenceHandlingStream(string profileGuid, string callId,
        IObservable<ICall> confCallStream, IObservable<LocConnection> lcStream, Serilog.ILogger logger);

    IObservable<Unit> CreateDivertProcessingStream(string profileGuid, IObservable<string> divertNumberStream,
        IObservable<LocConnection> lcStream, IObservable<CallState> callStateStream, Serilog.ILogger logger);

    /// <summary>
    /// isRemoteCall is passed in as a plain flag, not derived from the given streams.
    /// </summary>
    IObservable<CallCapabilities> CreateCallCapabilitiesStream(string profileGuid, IObservable<ICall> mergeCallStream,
        IObservable<LocConnection> lcStream, IObservable<CallState> callStateStream, bool isRemoteCall);
}
