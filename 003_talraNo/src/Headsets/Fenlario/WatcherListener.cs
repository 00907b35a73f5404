/*
 * Forwards call-watcher events to two injected handlers: adding, accepting and rejecting incoming
 * calls goes to the Incomings instance, while adding outgoing calls and ending calls goes to the
 * Ongoings instance. Each method passes the call id straight through and awaits the handler.
 */
using FenlarioTelephony = _talraNo.Telephony;

namespace _talraNo.Headsets.Fenlario;

internal sealed class WatcherListener : ICallWatcherEvents, IDisposable
{
    private readonly Incomings _incomings;
    private readonly Ongoings _ongoings;

    public WatcherListener(Incomings incomings, Ongoings ongoings)
    {
        _incomings = incomings;
        _ongoings = ongoings;
    }

    public async Task AcceptIncomingCallAsync(string callId)
    {
        await _incomings.AcceptAsync(callId);
    }

    /// <summary>
    /// The handler's Add is synchronous, so this returns an already completed task.
    /// </summary>
    public Task AddIncomingCallAsync(string callId)
    {
        _incomings.Add(callId);
        return Task.CompletedTask;
    }

    public async Task RejectIncomingCallAsync(string callId)
    {
        await _incomings.RejectAsync(callId);
    }

    public async Task AddCallAsync(string callId)
    {
        await _ongoings.AddOutgoingCallAsync(callId);
    }

    public async Task EndCallAsync(string callId, FenlarioTelephony.CommandSource commandSource)
    {
        await _ongoings.DropOngoingCallAsync(callId, commandSource);
    }

    /// <summary>
    /// Disposes both injected handlers, so this listener owns them.
    /// </summary>
    public void Dispose()
    {
        _incomings.Dispose();
        _ongoings.Dispose();
    }
}
