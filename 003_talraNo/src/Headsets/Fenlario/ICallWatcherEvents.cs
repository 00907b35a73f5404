/*
 * Internal, disposable call event sink keyed by call id. It covers incoming add, reject and
 * accept, plain add, and end with the command source.
 */
using _talraNo.Telephony;

namespace _talraNo.Headsets.Fenlario;

interface ICallWatcherEvents : IDisposable
{
    Task AddIncomingCallAsync(string callId);

    Task RejectIncomingCallAsync(string callId);

    Task AcceptIncomingCallAsync(string callId);

    Task AddCallAsync(string callId);

    Task EndCallAsync(string callId, CommandSource commandSource);
}
