/*
 * Forwards call-watcher events to two collaborators: incoming-call accept, add and reject go to
 * Incomings, while outgoing calls and call endings go to Ongoings, passing along the command
 * source. Disposing the listener disposes both, so it owns their lifetime.
 */
using _talraNo.Telephony;

namespace _talraNo.Headsets.Fenlario;

internal sealed class WatcherListener : ICallWatcherEvents
{
    private readonly Incomings _incomings;

    private readonly Ongoings _ongoings;

    public WatcherListener(Incomings incomings, Ongoings ongoings)
    {
        _incomings = incomings;
        _ongoings = ongoings;
    }

    public async Task AcceptIncomingCallAsync(string callId) => await _incomings.AcceptAsync(callId);

    public Task AddIncomingCallAsync(string callId)
    {
        // Registering an incoming call is synchronous, so a completed task is returned.
        _incomings.Add(callId);
        return Task.CompletedTask;
    }

    public async Task RejectIncomingCallAsync(string callId) => await _incomings.RejectAsync(callId);

    public async Task AddCallAsync(string callId) => await _ongoings.AddOutgoingCallAsync(callId);

    public async Task EndCallAsync(string callId, CommandSource commandSource) =>
        await _ongoings.DropOngoingCallAsync(callId, commandSource);

    public void Dispose()
    {
        _incomings.Dispose();
        _ongoings.Dispose();
    }
}
