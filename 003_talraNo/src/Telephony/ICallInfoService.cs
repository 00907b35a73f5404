/*
 * Factory of derived per-call streams. Each method takes a profileGuid and combines source streams
 * into a new observable. The sources are local connection updates, core call info and call state.
 * Several methods also take the caller's Serilog logger.
 */
using _talraNo.Data.Util;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Merging;
using Serilog;
using System;
using System.Reactive;

namespace _talraNo.Telephony
{
    public interface ICallInfoService
    {
        IObservable<CallInfo> CreateCallInfoStream(
            string profileGuid,
            string callId,
            IObservable<LocConnection> lcStream,
            IObservable<CoreCallInfo> coreInfoStream,
            ILogger logger
        );

        IObservable<DateTime?> CreateActivationTimeStream(IObservable<CallState> callStateStream);

        /// <summary>
        /// Combines the conference call stream with connection updates and wraps each outcome in a
        /// Result&lt;string&gt;.
        /// </summary>
        IObservable<Result<string>> CreateConferenceHandlingStream(
            string profileGuid,
            string callId,
            IObservable<ICall> confCallStream,
            IObservable<LocConnection> lcStream,
            ILogger logger
        );

        IObservable<Unit> CreateDivertProcessingStream(
            string profileGuid,
            IObservable<string> divertNumberStream,
            IObservable<LocConnection> lcStream,
            IObservable<CallState> callStateStream,
            ILogger logger
        );

        /// <summary>
        /// isRemoteCall is a fixed flag, unlike the merge mode and state inputs, which are streams.
        /// </summary>
        IObservable<CallCapabilities> CreateCallCapabilitiesStream(
            string profileGuid,
            IObservable<MergeMode> mergeModeStream,
            IObservable<LocConnection> lcStream,
            IObservable<CallState> callStateStream,
            bool isRemoteCall
        );

        IObservable<bool> CreateAppendPrependSettingStream(string profileGuid);
    }
}
